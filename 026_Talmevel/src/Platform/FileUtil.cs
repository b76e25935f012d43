using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Talmevel.Media.Extensions;
using System.Text;

namespace Talmevel.Platform
{
    public static class FileUtil
    {
        // Returns the file name of the executing binary.
        public static string AssemblyFile
        {
            get
            {
                // CodeBase is a file URI whose path is percent-escaped, so it is unescaped before
                // taking the name (for example, %20 becomes a space).
                var assemblyUri = new UriBuilder( Assembly.GetExecutingAssembly().CodeBase );
                return Path.GetFileName( Uri.UnescapeDataString( assemblyUri.Path ) );
            }
        }

        // Returns the current location of the executing binary.
        public static string AssemblyFolder
        {
            get
            {
                var assemblyUri = new UriBuilder( Assembly.GetExecutingAssembly().CodeBase );
                return Path.GetDirectoryName( Uri.UnescapeDataString( assemblyUri.Path ) );
            }
        }

        // Get the extension from a file path.
        public static string GetExtension( string path )
        {
            string extension = string.Empty;
            if( path != null )
            {
                // Separators are searched too, so a dot inside a folder name is not taken as the
                // extension. "a/b.c/d" gives "" and "x.tar.gz" gives ".gz", dot included.
                int pos = path.LastIndexOfAny( new char[] { '.', '/', '\\' } );
                if( ( pos >= 0 ) && ( path[pos] == '.' ) )
                {
                    extension = path.Substring( pos );
                }
            }
            return extension;
        }

        // Determines whether or not an path is absolute.
        public static bool IsAbsolutePath( string path )
        {
            if( path == null ) { return false; }
            // Any colon anywhere counts, so drive paths such as "C:\x" and URIs are treated as
            // absolute.
            return path.StartsWith( "/" ) || path.StartsWith( "~" ) || path.StartsWith( "\\\\?\\" ) || path.Contains( ":" );
        }

        // Safely joins a path with a subPath
        public static string JoinPath( string rootFolder, string subPath )
        {
            // A null or empty root returns subPath as is, even when subPath is null.
            if( ( rootFolder == null ) || ( rootFolder.Length == 0 ) ) { return subPath; }
            return Path.Combine( rootFolder, subPath );
        }

        // reads the exact number of bytes from a file
        public static byte[] ReadExactly( string file, int numBytes )
        {
            using( var fileStream = File.OpenRead( file ) )
            {
                return fileStream.ReadExactly( numBytes );
            }
        }

        // Returns path A relative to path B.
        public static string RelativizePath( string thisPath, string thatFolder )
        {
            if( ( thisPath == null ) || ( thisPath.Length == 0 ) )
            {
                throw new ArgumentException( "Argument `thisPath` cannot be null or empty." );
            }

            string relativePath = null;
            if( ( thatFolder == null ) || ( thatFolder.Length == 0 ) )
            {
                relativePath = thisPath.Replace( '\\', '/' );
            }
            else
            {
                string[] pathParts = thisPath.Split( new char[] { '\\', '/' } );
                string[] folderParts = thatFolder.TrimEnd( new char[] { '\\', '/' } ).Split( new char[] { '\\', '/' } );

                int minLength = Math.Min( pathParts.Length, folderParts.Length );
                StringBuilder sb = new StringBuilder();

                // Start with longest common prefix
                int commonLen = 0;
                // Components are compared ordinally and case-sensitively, one whole part at a
                // time.
                while( ( commonLen < minLength ) && ( pathParts[commonLen] == folderParts[commonLen] ) ) { ++commonLen; }

                bool isFirst = true;

                // Number of `..`s to add := ( number of folder components from common prefix to end )
                int numDots = folderParts.Length - commonLen;
                while( numDots-- > 0 )
                {
                    // isFirst keeps a separator from being put before the first component.
                    if( !isFirst ) { sb.Append( "/" ); } else { isFirst = false; }
                    sb.Append( ".." );
                }

                // Add folders from this path after the longest common prefix
                for( int i = commonLen; i < pathParts.Length; ++i )
                {
                    if( !isFirst ) { sb.Append( "/" ); } else { isFirst = false; }
                    sb.Append( pathParts[i] );
                }

                var lastChar = thisPath[thisPath.Length - 1];
                if( lastChar == '/' || lastChar == '\\' ) { sb.Append( "/" ); }

                relativePath = sb.ToString();
            }
            return relativePath;
        }

        // Remove the extension from the specified path.
        public static string RemoveExtension( this string path )
        {
            string folder = path;
            if( folder != null )
            {
                // This cuts at the last dot anywhere in the string, folder parts included. A path
                // with no dot is returned unchanged.
                int pos = folder.LastIndexOf( '.' );
                if( pos >= 0 ) { folder = folder.Remove( pos ); }
            }
            return folder;
        }

        /*
         * Removes the path up to and including the previous folder from the path and returns the remainder.
         * Eg. given `foo/bar/baz` returns baz
         * Eg. given `foo/bar/` does not return anything
         * Eg. given /home/user/wmv returns wmv
         * Eg. given /home/user/ does not return anything
         */
        public static string RemoveFolderFromPath( this string path )
        {
            // A null path throws. Without a separator the path comes back whole, and a trailing
            // separator yields "".
            int position = path.LastIndexOfAny( new char[] { '\\', '/' } );
            if( position >= 0 )
            {
                path = path.Substring( position + 1 );
            }
            return path;
        }
        // Normalize a path like /a/b/c/d/e/ into /a/b/
        public static string RemovePathAfterFolderName( string folderName, string path )
        {
            // Trailing folder slash offset back one.
            int fromIndex = path.Length;
            // This stops at the last separator after index 0. A separator only at index 0 counts
            // as none, and null is returned.
            while( ( --fromIndex ) > 0 )
            {
                char chr = path[fromIndex];
                if( ( chr == '/' ) || ( chr == '\\' ) ) { break; }
            }

            // no final folder to account for
            if( fromIndex <= 0 ) { return null; }
            // and use this to rember where we were from the start.
            int lastIndex = fromIndex;
            while( ( --fromIndex ) >= 0 )
            {
                char chr = path[fromIndex];
                if( ( chr == '/' ) || ( chr == '\\' ) )
                {
                    // len is the length of the component between this separator and the one after
                    // it. For "/a/b/c/d/" with "b", this returns "/a/b/".
                    int len = lastIndex - fromIndex - 1;
                    if( len > 0 && path.Substring( fromIndex + 1, len ) == folderName )
                    {
                        // The returned prefix keeps the separator that follows the matched folder.
                        return path.Substring( 0, lastIndex + 1 );
                    }
                    else
                    {
                        lastIndex = fromIndex;
                    }
                }
                else if( fromIndex == 0 )
                {
                    // When there is no leading separator, the first component starts at index 0
                    // and runs up to lastIndex.
                    int len = lastIndex;
                    if( len > 0 && path.Substring( fromIndex, len ) == folderName )
                    {
                        return path.Substring( 0, lastIndex + 1 );
                    }
                    else
                    {
                        lastIndex = fromIndex;
                    }
                }
            }
            return null;
        }

        // Creates a local filename based on a timestamp.
        public static string TimestampFilename( DateTime dt )
        {
            // Hyphens keep colons out of the name, and the fixed-width fields make names sort in
            // time order, down to the microsecond.
            return dt.ToString( "yyyy-MM-dd-HH-mm-ss.ffffff" );
        }
    }
}
