/*
 * Splits a command line into words, keeping double-quoted runs together as one token with their
 * quotes removed; CommandParser uses it through the Tokenise extension.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;


namespace CoolEngine.Engine
{
    [SuppressMessage( "Microsoft.Naming", 
        "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Tokeniser", 
        Justification = "Learn to spell." )]
    public static class Tokeniser
    {
        private static Regex regex = 
            new Regex( @"\x22[^\x22]*\x22|\S+", RegexOptions.Compiled | RegexOptions.IgnoreCase );

        [SuppressMessage( "Microsoft.Naming", 
                                "CA1704:IdentifiersShouldBeSpelledCorrectly", 
                                MessageId = "Tokenise", Justification = "Learn to spell." )]
        public static string[] Tokenise( this string source )
        {
            source = source.Trim();
            
            List<string> output = new List<string>();

            var matches = regex.Matches( source );
            
            foreach( Match match in matches )
            {
                // The first alternative takes a whole quoted run, spaces included, and every quote
                // is then stripped: say "hi there" now gives [say, hi there, now], while an
                // unmatched quote as in a "b c gives [a, b, c].
                output.Add( match.Value.Replace( "\"", "" ) );
            }

            return output.ToArray();
        }
    }
}
