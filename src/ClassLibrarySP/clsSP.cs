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
            IEnumerable<string> fac = ContentAssistSource.Where(s => s.ToUpper().StartsWith(sbLastWords.ToString().ToUpper()));
            return fac;
        }

    }


}
