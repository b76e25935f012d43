/*
 * Extracts the Win32 error code carried inside a failure HRESULT, returning zero when the HRESULT
 * is not of that form.
 */
namespace Talmevel.Common
{
    public static partial class Win32
    {
        #region API

        public static partial class API
        {
            public partial class WinError
            {
                /*
                 * Define FACILITY_WIN32
                * Definition from Winerror.h
                #define FACILITY_WIN32                   7  
                */

                public static int FromHResult(int hr)
                {
                    // The mask keeps the top 16 bits, so only failure codes with facility 7 match.
                    if ((unchecked((int)0xFFFF0000) & hr) == unchecked((int)0x80070000))
                    {
                        // The low 16 bits are the Win32 code, so 0x80070005 gives 5.
                        return (int)(((uint)hr) & 0x0000FFFF);
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
        }

        #endregion API
    }
}
