/*
 * Groups string constants and string.Format templates for Talmevel URL schemes, query parameter
 * names, script file locations and page paths into nested static classes. Only IOSAuthSuccessUri
 * is computed: it is built from the scheme and path constants when the type initializes.
 */
using System;

namespace Talmevel.Shared
{
    /// <summary>
    /// Contains helpers for Talmevel url schemes, paths, and parameters
    /// </summary>
    public static class UriHelpers
    {
        public const string IOSLoginScheme = "talmevel";

        public const string ClientLoginScheme = "coui";

        public const string IOSAuthSuccessPath = "//auth/success";

        public static readonly Uri IOSAuthSuccessUri = new Uri(string.Format(
            "{0}:{1}",
            IOSLoginScheme,
            IOSAuthSuccessPath), UriKind.Absolute);

        //
        //  Parameter names for use in URL query strings
        //
        public static class Parameters
        {
            public static class Viewers
            {
                public static string FlowplayerVersion = "flowplayerVersion";
                /// <summary>
                /// Shares the query key "hlsVersion" with HlsJsVersion, so a URL carrying both has
                /// the same name twice.
                /// </summary>
                public static string FlowplayerHlsVersion = "hlsVersion";
                public static string HlsJsVersion = "hlsVersion";
            }

            public static class Modals
            {
                /// <summary>
                /// Placeholders in order are page, header and params. For example,
                /// string.Format(HashParamsNoHeader, ModalPages.UserInfo, "x") gives
                /// "modalPage=UserInfo&amp;modalParams=x".
                /// </summary>
                public static string HashParams = "modalPage={0}&modalHeader={1}&modalParams={2}";
                public static string HashParamsNoHeader = "modalPage={0}&modalParams={1}";

                public static class ModalPages
                {
                    public static string UserInfo = "UserInfo";
                    public static string UserNotifications = "UserNotifications";
                }

                public static class ModalParams
                {
                    /// <summary>
                    /// Two placeholders; a bool argument formats as "True" or "False".
                    /// </summary>
                    public static string UserInfo = "publicId={0}&isInternal={1}";
                }
            }
        }

        //
        //  Root-relative file paths
        //
        public static class Files
        {
            public static class Flowplayer
            {
                /// <summary>
                /// The "~/" prefix marks an app-root-relative path; joined with Script, it gives
                /// "~/Scripts/FlowPlayer/flowplayer.min.js".
                /// </summary>
                public const string RootRelativeUrl = "~/Scripts/FlowPlayer/";
                public const string Script = "flowplayer.min.js";
                public const string Swf = "flowplayer.swf";
                public const string HlsSwf = "flowplayerhls.swf";
            }

            public static class HlsJs
            {
                public const string RootRelativeUrl = "~/Scripts/HlsJs/";
                public const string Script = "hls.min.js";
                /// <summary>
                /// Unminified counterpart of Script in the same folder.
                /// </summary>
                public const string ScriptDebug = "hls.js";
            }

            public static class VRVIdeo
            {
                public const string RootRelativeUrl = "~/Scripts/VRVideo/";
                public const string Script = "vrvideo-7.2.1.js";
                public const string Style = "vrvideo.css";
            }
        }

        //
        //  Root-relative web URLs
        //
        public static class Pages
        {
            public const string Home = "/Talmevel/Pages/Home.aspx";
            /// <summary>
            /// {0} takes the folder ID, e.g. "...DepartmentHome.aspx?folderID=7".
            /// </summary>
            public const string DepartmentHome = "/Talmevel/Pages/Folders/DepartmentHome.aspx?folderID={0}";


            public static class ListPages
            {
                public const string UserList = "/Talmevel/Pages/Admin/Users/List.aspx";

            }

            public static class MobileRedirect
            {
                public const string Url = "/Talmevel/Pages/Mobile/Redirect.aspx";
                public const string ActionParameter = "action";
                /// <summary>
                /// Url + "?" + ActionParameter + "=" + AuthSuccessAction gives
                /// "/Talmevel/Pages/Mobile/Redirect.aspx?action=AuthSuccess".
                /// </summary>
                public const string AuthSuccessAction = "AuthSuccess";
            }

            // Some sections are mostly built on javascript. There is a chance that the user's
            // browser does not support these new features. Talmevel will then redirect the user to
            // an error page instead (located inside Talmevel/Pages/Error/SinglePageAppBrowserError.aspx)
            public static class SinglePageApp
            {
                /// <summary>
                /// Unlike the other page paths, this has no leading "/" or "~/".
                /// </summary>
                public const string IncompatibleSinglePageAppErrorPage = @"Pages/Error/SinglePageAppBrowserError.aspx";

                /// <summary>
                /// Ends in "#/", so an appended route lands in the fragment: with QuizPathTemplate
                /// and 42, the result is "~/Pages/SinglePageApp/dist/#/quiz/42".
                /// </summary>
                public const string Url = "~/Pages/SinglePageApp/dist/#/";
                public const string QuizPathTemplate = "quiz/{0}";
                /// <summary>
                /// Starts with "?" and takes user, invocation and session IDs in that order.
                /// </summary>
                public const string QueryParamsTemplate = "?userId={0}&invocationId={1}&sessionId={2}";
            }
        }
    }
}
