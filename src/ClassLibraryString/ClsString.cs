/*
 * Lazily creates one shared ClsString on first request and turns every em dash in a string into a
 * space.
 */
using System;






namespace ClassLibraryString
{
    public class ClsString
    {
        private static ClsString sharedInstance = null;

        public static ClsString SharedInstance()
        {
            if (sharedInstance == null)
            {
                
                sharedInstance = new ClsString();
            }

            return sharedInstance;
        }


     
        public string getNormalizeStr(string sen)
        {
                    
           
            // Example: "a—b" becomes "a b"; a null sen throws NullReferenceException.
            return sen.Replace("—", " ");
     

           
        }




    }
}
