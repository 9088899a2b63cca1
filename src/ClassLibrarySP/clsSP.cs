/*
 * Filters a shared static word list by prefix, ignoring letter case, and returns a lazily
 * evaluated sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace ClassLibrarySP
{
    public class clsSP
    {
        #region Fields
        public static IList<string> ContentAssistSource;

        #endregion

        public static IEnumerable<string> FilterAssistBoxItemsSource( string sbLastWords)
        {
            // Both sides are upper-cased, so "ab" matches "ABC".
            return ContentAssistSource.Where(s => s.ToUpper().StartsWith(sbLastWords.ToUpper()));
        }

    }


}
