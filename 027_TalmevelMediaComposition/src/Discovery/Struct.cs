using Talmevel.Common;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Talmevel.Media.Composition.Discovery
{
    /// <summary>
    /// A GStreamer structure: a name followed by a set of named field values.
    /// </summary>
    public class Struct
    {
        /// <summary>
        /// Used to detect a closer of the wrong kind while scanning a bracketed value.
        /// </summary>
        private static readonly HashSet<Char> ClosingSymbols = new HashSet<Char>()
        {
            ']', '}', '>'
        };

        public string Name;

        /// <summary>
        /// Stays null when nothing follows the name; a null dictionary and an empty one do not
        /// compare equal.
        /// </summary>
        public Dictionary<string, StructFieldValue> Fields;

        public static bool CheckEqual( Struct a, Struct b )
        {
            if ( a == null && b == null )
            {
                return true;
            }

            if ( a == null || b == null )
            {
                return false;
            }

            if ( a.Name != b.Name )
            {
                return false;
            }

            return CheckEqual( a.Fields, b.Fields );
        }

        /// <summary>
        /// Comparison ignores field order: equal counts plus every key of a found in b with an
        /// equal value.
        /// </summary>
        private static bool CheckEqual( Dictionary<string, StructFieldValue> a, Dictionary<string, StructFieldValue> b )
        {
            if ( a == null && b == null )
            {
                return true;
            }

            if ( a == null || b == null )
            {
                return false;
            }

            if ( a.Count != b.Count )
            {
                return false;
            }

            foreach ( KeyValuePair<string, StructFieldValue> pair in a )
            {
                if ( !b.TryGetValue( pair.Key, out StructFieldValue otherValue ) )
                {
                    return false;
                }

                if ( !StructFieldValue.CheckEqual( pair.Value, otherValue ) )
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Factory method to consume the GStreamer portion of the string that defines a struct.
        /// </summary>
        /// <param name="unparsed">The complete GStreamer string to parse.</param>
        /// <returns>The new object.</returns>
        public static Struct FromGstreamerString( string unparsed )
        {
            Struct result = new Struct();

            ParseStructFromGstreamerString( unparsed, result );

            return result;
        }

        /// <summary>
        /// Parses GStreamer string into a struct with the specified <paramref name="output"/>.
        /// </summary>
        /// <param name="unparsed">The GStreamer string to parse.</param>
        /// <param name="output">The structure to contain the results of the parsing.</param>
        protected static void ParseStructFromGstreamerString( string unparsed, Struct output )
        {
            // The name must start with a letter, so leading whitespace is rejected.
            ChkArg.IsNotNullOrWhiteSpace( unparsed, nameof( unparsed ) );

            try
            {
                int ichStart = 0;

                // See the Caps class for an example of a unparsed string.

                // Parse the space delimited pieces:
                // 
                // Format: <name>, <field1>=<value1>, <field2> = <value2>; <fieldN> = <valueN>.

                // Parse Name
                {
                    ( var name, int iEndName ) = ParseNameFromGstreamerString( unparsed, ichStart );
                    ichStart = iEndName;
                    output.Name = name;
                }

                // Seek to the start of the next token.  If we find the next token then parse fields.
                if ( SeekToStartOfNextToken( unparsed, ref ichStart ) )
                {
                    // Parse Fields
                    {
                        ( var fields, int iEndFields ) = ParseFieldsFromGstreamerString( unparsed, ichStart );
                        ichStart = iEndFields;
                        output.Fields = fields;
                    }
                }
            }
            catch ( Exception e ) when ( !(e is StructParsingException) )
            {
                // Parsing errors already described as StructParsingException pass through
                // unchanged; any other failure, including a duplicate field name from
                // Dictionary.Add, is wrapped with the full input.
                throw new CapsParsingException( unparsed, e );
            }
        }

        /// <summary>
        /// Parses a <paramref name="unparsed"/> GStreamer string into a dictionary of field names and values.
        /// </summary>
        /// <param name="unparsed">The GStrimer string to parse.</param>
        /// <param name="startIndex">
        /// The zero-based index of the character to start parsing from.  This Method assums the first character after (if any) will be 
        /// the first character of the first field name.
        /// </param>
        /// <returns>A dictionary of fields names and values.</returns>
        protected static (Dictionary<string, StructFieldValue>, int) ParseFieldsFromGstreamerString( string unparsed, int startIndex )
        {
            // Example: "audio/x-raw, rate=(int)44100" starts here at 13, giving "rate" from 13-16,
            // '=' at 17, "(int)" at 18-22, and the value "(int)44100".
            ChkArg.IsNotNullOrWhiteSpace( unparsed, nameof( unparsed ) );
            ChkArg.IsTrue( startIndex >= 0, "The start index cannot be negative." );
            ChkArg.IsTrue( startIndex < unparsed.Length, "The start index must be within the span of the string." );

            Dictionary<string, StructFieldValue> result = new Dictionary<string, StructFieldValue>();

            int iEnd = -1;  // This is the index of the last character that we processed.

            int iNameStart = startIndex;
            int iRightParen;
            while ( true )
            {
                if ( StructFieldValue.IsWrapping( unparsed[iNameStart] ) )
                {
                    throw new StructParsingException( unparsed, $"The token at position {iNameStart} cannot begin with a wrapping character.  Expected a field name." );
                }

                // Find the equals sign.

                int iEquals = unparsed.IndexOf( '=', iNameStart );

                if ( iEquals == -1 )
                {
                    throw new StructParsingException( unparsed, $"The token at position {iNameStart} was not followed by an equals sign." );
                }

                if ( iEquals == iNameStart )
                {
                    throw new StructParsingException( unparsed, $"The token at position {iEquals} cannot begin with an equals sign.  Expected a field name." );
                }

                // The typename check below needs at least "=(" plus one more character.
                if ( iEquals >= unparsed.Length - 1 )
                {
                    throw new StructParsingException( unparsed, "The unparsed string cannot end with an equals sign." );
                }

                // Found the field name!  Grab it and advance to the next character.
                // i.e. "blas=helloworld"
                //        ^^^^
                string fieldName = unparsed.Substring( iNameStart, iEquals - iNameStart );

                // Find the '(' followed by next ')'.
                // i.e. "blas=(char*)helloworld"
                //             ^^^^^^
                iRightParen = SeekToEndOfTypename( unparsed, iEquals );

                // Advance to the start of the fields.
                // "blas=(char*)helloworld"
                //                ^ <-- We want to start looking here.
                if ( ( iRightParen = iRightParen + 1 ) >= unparsed.Length )
                {
                    throw new StructParsingException( unparsed, "The unparsed string cannot end with a ')' character." );
                }

                StructFieldValue fieldValue;

                // Is there a quoted string?
                if ( unparsed[iRightParen] == '"' )
                {
                    // i.e. "blas=(char*)"hello world",  bob=22; bam=\"<28ba:e9ff::>\"";
                    //                ^^^^^^^^^^^^^
                    ( _, iRightParen ) = StructFieldValue.UnwrapString( unparsed, iRightParen );

                    // All done, we found the end of the field's value.
                }
                else
                {
                    // We didn't find a quoted string.  It's not a *quoted* string but it might be a nested structure.
                    // If we do find a wrapped structure we need to find the matching closing symbol.

                    char matchingClosingSymbol = '\0';  // Non shall exist.

                    switch ( unparsed[iRightParen] )
                    {
                        case '[':
                            matchingClosingSymbol = ']';
                            break;
                        case '{':
                            matchingClosingSymbol = '}';
                            break;
                        case '<':
                            matchingClosingSymbol = '>';
                            break;
                        default:
                            break;
                    }

                    // Make this explicit so the reader can see what's going on.  The invariant is that the loop below
                    // does not care about nesting.
                    bool bRecognizedWrappingSymbols = matchingClosingSymbol != '\0';

                    // Find the comma at the end of this field's value.
                    // i.e. "blas = ( char *  ) gbatea 8:77f:8zg1dl, ..."
                    //                                            ^
                    while ( ( iRightParen = iRightParen + 1 ) < unparsed.Length )
                    {
                        char c = unparsed[iRightParen];

                        if ( bRecognizedWrappingSymbols )
                        {
                            // i.e. "blas = ( char *  )[ 4@k<a:77f:8zg1dl ]; ..."
                            //                           ^
                            if ( c == matchingClosingSymbol )
                            {
                                // Stepped past the closer so the decrement below lands back on it;
                                // when the scan runs off the end instead, the decrement gives the
                                // last character.
                                iRightParen++;
                                break;
                            }
                            else if ( ClosingSymbols.Contains( c ) )
                            {
                                // This is an error condition if we already found an unclosed wrapping symbol and got
                                // to a different unexpected symbol.  i.e. "[ 4@k<a:77f:8zg1dl }" is an error.

                                throw new StructParsingException(
                                    unparsed,
                                    $"Found a closing '{c}' character while waiting for a closing '{matchingClosingSymbol}' " +
                                    $"character at position {iRightParen}." );
                            }
                        }
                        else
                        {
                            // The end of the field's value is denoted by whitespace, a comma or a semicolon.
                            if ( Char.IsWhiteSpace( c ) || c == ',' || c == ';' )
                            {
                                break;
                            }
                        }
                    }

                    // At this point iRightParen either points to the id of a subsequent field or is past the end of the
                    // unparsed string.  We actually want the last character included in this fields' value.
                    iRightParen--;
                }

                // Parse the value portion, from just after the equals sign through the end of the value.
                // i.e. '"blas=(char*)helloworld, boo=(int)5"'
                //             ^^^^^^^^^^^^^^^^^  <-- This is the value of the "blas" field.
                fieldValue = StructFieldValue.FromGstreamerString( unparsed.Substring( iEquals + 1, iRightParen - iEquals ) );

                // The end of the fields string is denoted by a semicolon or the end of the unparsed string.
                result.Add( fieldName, fieldValue );

                // On failure the index is left at unparsed.Length, which the return value depends
                // on.
                if ( !SeekToStartOfNextToken( unparsed, ref iRightParen ) )
                {
                    break;
                }

                iNameStart = iRightParen;
            }

            // The loop only exits when nothing follows, so this is always unparsed.Length - 1.
            iEnd = iRightParen - 1;

            return ( result, iEnd );
        }

        protected static (string, int) ParseNameFromGstreamerString( string unparsed, int startIndex )
        {
            ChkArg.IsNotNullOrWhiteSpace( unparsed, nameof( unparsed ) );
            ChkArg.IsTrue( startIndex >= 0, "The start index cannot be negative." );
            ChkArg.IsTrue( startIndex < unparsed.Length, "The start index must be within the span of the string." );
            ChkArg.IsTrue( Char.IsLetter( unparsed[ startIndex ] ), "The start index must point to an alphabetic letter." );

            int iEnd = -1;

            // The name runs up to the first whitespace, '(' or ','. Because startIndex holds a
            // letter, the match begins there.
            Regex regex = new Regex( @"([^\s\(,]+)[\s\(,]*" );
            Match match = regex.Match( unparsed, startIndex );
            if ( !match.Success || match.Groups.Count < 2 )
            {
                throw new CapsParsingException( unparsed, $"Failed to identify the media type." );
            }

            Group group = match.Groups[1];

            string result = group.Value;
            // Index of the name's last character: 10 for "audio/x-raw".
            iEnd = group.Index + group.Length - 1;

            return (result, iEnd);
        }

        protected static int SeekToEndOfTypename( string unparsed, int iEquals )
        {
            ChkArg.IsNotNull( unparsed, nameof( unparsed ) );

            // Makes room for '=', '(' and at least one character after it.
            if ( iEquals + 2 >= unparsed.Length )
            {
                throw new StructParsingException( unparsed, "The equals sign cannot be within 2 characters of the end of the unparsed string." );
            }

            int iLeftParen = iEquals + 1;

            // Make sure there's a left paren.
            if ( unparsed[iLeftParen] != '(' )
            {
                throw new StructParsingException( unparsed, $"The equals sign at position {iEquals} must be followed by a '(' character." );
            }

            // Find ')'
            while ( ( iLeftParen = iLeftParen + 1 ) < unparsed.Length )
            {
                if ( unparsed[iLeftParen] == ')' )
                {
                    // Found it!
                    break;
                }
            }

            if ( iLeftParen >= unparsed.Length )
            {
                throw new StructParsingException( unparsed, $"Failed to find a ')' to close the parenthesis opened at position {iEquals + 1}." );
            }

            return iLeftParen;
        }

        /// <summary>
        /// Starts at i + 1, since i marks the last consumed character. Runs of whitespace, commas
        /// and semicolons are all skipped alike, so ";;, " counts as one separator.
        /// </summary>
        protected static bool SeekToStartOfNextToken( string unparsed, ref int i )
        {
            bool bFoundNextToken = false;

            // Find the next non whitespace, non comma, or non semicolon character after position i.
            while ( ( i = i + 1 ) < unparsed.Length )
            {
                char c = unparsed[i];

                if ( !Char.IsWhiteSpace( c ) && c != ',' && c != ';' )
                {
                    bFoundNextToken = true;
                    break;
                }
            }

            return bFoundNextToken;
        }
    }
}
