/*
 * Checks a 16-character serial, maps it to an edition code and a display name, and derives a
 * machine code from a network adapter's hardware address. One shared instance is created once and
 * reached through Instance. GetVerBySN stores its result in the shared SoftwareType field, which
 * GetVerName can then turn into a display name. GetMachineCode goes through EnMchinecode, which
 * reads the address through a WMI query in getnetcode and condenses it into a nine-digit string.
 */
using System;
using System.Management;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
// Class Name:    CLsSNCheck
// Descriptions:  This class use to check the serial number
namespace ClassLibrarySN
{
    public class CLsSNCheck
    {
        /// <summary>
        /// The static constructor builds this once, and the private constructor stops other code
        /// from making more, so SoftwareType is shared by every caller.
        /// </summary>
        private static readonly CLsSNCheck m_instance;
        public string SoftwareType;
        public string SerialNumber;

        static CLsSNCheck()
        {
            m_instance = new CLsSNCheck();

        }

        private CLsSNCheck() => SoftwareType = "";

        public static CLsSNCheck Instance
        {
            get
            {
                return m_instance;
            }
        }

        // Function Name: CheckSN
        // Output:        111 -> Match, 0 -> Not Match
        public int CheckSN(string SN)
        {
            int functionReturnValue = default;
            try
            {
                functionReturnValue = 0;
                // Only indices 1 to 4 are filled, one for each character of a four-character
                // group: arr1 holds positions 1 to 4, arr2 5 to 8, arr3 9 to 12 and arr4 13 to 16.
                // Characters past the sixteenth are never read.
                var arr1 = new string[6];
                var arr2 = new string[6];
                var arr3 = new string[6];
                var arr4 = new string[6];
                // The letter checks below always build a lowercase letter from x % 26 + 97, so
                // lowercasing the input lets them accept either case.
                arr1[1] = Strings.LCase(Strings.Mid(SN, 1, 1));
                arr2[1] = Strings.LCase(Strings.Mid(SN, 5, 1));
                arr3[1] = Strings.LCase(Strings.Mid(SN, 9, 1));
                arr4[1] = Strings.LCase(Strings.Mid(SN, 13, 1));
                arr1[2] = Strings.LCase(Strings.Mid(SN, 2, 1));
                arr2[2] = Strings.LCase(Strings.Mid(SN, 6, 1));
                arr3[2] = Strings.LCase(Strings.Mid(SN, 10, 1));
                arr4[2] = Strings.LCase(Strings.Mid(SN, 14, 1));
                arr1[3] = Strings.LCase(Strings.Mid(SN, 3, 1));
                arr2[3] = Strings.LCase(Strings.Mid(SN, 7, 1));
                arr3[3] = Strings.LCase(Strings.Mid(SN, 11, 1));
                arr4[3] = Strings.LCase(Strings.Mid(SN, 15, 1));
                arr1[4] = Strings.LCase(Strings.Mid(SN, 4, 1));
                arr2[4] = Strings.LCase(Strings.Mid(SN, 8, 1));
                arr3[4] = Strings.LCase(Strings.Mid(SN, 12, 1));
                arr4[4] = Strings.LCase(Strings.Mid(SN, 16, 1));
                if (Convert.ToDouble(arr2[2]) != (int)Math.Round((Strings.Asc(arr3[3]) * 37 + 13) / 10d) % 10)
                {
                }

                else if (arr2[3] != Strings.Chr((int)Math.Round((Strings.Asc(arr1[1]) * Strings.Asc(arr4[2]) + Convert.ToDouble(arr2[2]) * 2d + 7d) % 26d + 97d)).ToString())
                {
                }

                else if (arr3[2] != Strings.Chr((int)Math.Round((Strings.Asc(arr4[3]) + Convert.ToDouble(arr4[4]) + 14d + Strings.Asc(arr3[4])) % 26d + 97d)).ToString())
                {
                }

                else if (arr1[3] != Strings.Chr(Conversions.ToInteger((( Strings.Asc(arr1[4]) * 2 + Conversion.Int(Conversions.ToDouble(arr4[4]))) + Strings.Asc(arr4[2]) * 3 + 17 )% 26 + 97)).ToString())
                {
                }

                else if (arr4[2] != Strings.Chr((int)Math.Round((Strings.Asc(arr3[2]) * 5 + Convert.ToDouble(arr4[4]) + 11d) % 26d + 97d)).ToString())
                {
                }
                
                else if (Convert.ToDouble(arr1[2]) != (Strings.Asc(arr3[2]) * Strings.Asc(arr3[1]) + Strings.Asc(arr1[1])) % 10)
                {
                }
                
                else if (Convert.ToDouble(arr4[4]) != (int)Math.Round(Strings.Asc(arr4[3]) * Strings.Asc(arr3[4]) * 29 / 10d) % 10)
                {
                }
                
                else if (arr4[1] != Strings.Chr((int)Math.Round((Strings.Asc(arr3[2]) + Convert.ToDouble(arr4[4]) + Strings.Asc(arr4[2])) % 26d + 97d)).ToString())
                {
                }
                
                else if (arr2[1] != Strings.Chr((Strings.Asc(arr1[1]) + Conversions.ToInteger(arr2[4]) + Strings.Asc(arr3[2]) * 3) % 26 + 97).ToString())
                {
                }
                
                else if (arr1[1] != Strings.Chr(Conversions.ToInteger((( Strings.Asc(arr4[1]) + Conversion.Int(Conversions.ToDouble(arr2[4])) + 9) + Strings.Asc(arr3[2]) * 5) % 26 + 97)).ToString())
                {
                }

                else
                {
                    // Reached only when all ten checks hold.
                    functionReturnValue = 111;
                }

            }

            catch (Exception)
            {
                // Any conversion or Asc failure is treated as a mismatch and never reaches the
                // caller.
                functionReturnValue = 0;
            }

            return functionReturnValue;

        }
        // Function Name: GetVerBySN
        public string GetVerBySN(string SN)
        {
            // The first character takes precedence. Only when it isn't E does the ninth character
            // pick the edition, compared without regard to case through UCase.
            if (Strings.UCase(Strings.Mid(SN, 1, 1)) == "E")
            {
                SoftwareType = "ENFR";
            }

            else if (Strings.UCase(Strings.Mid(SN, 9, 1)) == "N")
            {
                SoftwareType = "ENET";
            }

            else if (Strings.UCase(Strings.Mid(SN, 9, 1)) == "S")
            {
                SoftwareType = "ENEDUP";
            }

            else if (Strings.UCase(Strings.Mid(SN, 9, 1)) == "G")
            {
                SoftwareType = "ENEDUE";
            }

            else if (Strings.UCase(Strings.Mid(SN, 9, 1)) == "W")
            {
                SoftwareType = "ENLV";
            }

            else if (Strings.UCase(Strings.Mid(SN, 9, 1)) == "P")
            {
                SoftwareType = "ENKIDDEMO";
            }

            else if (Strings.UCase(Strings.Mid(SN, 9, 1)) == "Q")
            {
                SoftwareType = "ENPR";
            }

            else if (Strings.UCase(Strings.Mid(SN, 9, 1)) == "X")
            {
                SoftwareType = "ENUL";
            }

            // When no letter matches, SoftwareType is left unchanged. The result of an earlier
            // call on the shared instance, or the initial empty string, is then returned.
            return SoftwareType;

        }



        // Function Name: GetVerName
        public string GetVerName(object ver)
        {
            object object2 = ver;
            // Text comparison is off, so the comparison is binary and the code must match in case,
            // as GetVerBySN produces it. Any other value falls through to the empty string.
            if (Operators.ConditionalCompareObjectEqual(object2, "ENET", false))
            {
                return "DallaRix Professional";
            }

            if (Operators.ConditionalCompareObjectEqual(object2, "ENEDUP", false))
            {
                return "DallaRix Educational Silver";
            }

            if (Operators.ConditionalCompareObjectEqual(object2, "ENEDUE", false))
            {
                return "DallaRix Educational Gold";
            }

            if (Operators.ConditionalCompareObjectEqual(object2, "ENLV", false))
            {
                return "Dallarix Development";
            }

            if (Operators.ConditionalCompareObjectEqual(object2, "ENKIDDEMO", false))
            {
                return "DallaRix Educational Platinum";
            }

            if (Operators.ConditionalCompareObjectEqual(object2, "ENPR", false))
            {
                return "DallaRix Personal";
            }

            if (Operators.ConditionalCompareObjectEqual(object2, "ENUL", false))
            {
                return "DallaRix Ultimate";
            }

            return "";

        }



        // Function Name: GetMachineCode
        public string GetMachineCode()
        {
            return EnMchinecode();
        }
        

        // Function Name: getnetcode
        public string getnetcode()
        {
            // Queries WMI for every adapter configuration and returns the address of the first one
            // with IP enabled, in the order the collection yields them.
            var mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                if (Conversions.ToBoolean(mo["IPEnabled"]))
                {
                    return mo["MacAddress"].ToString();
                }
            }
            // Returned when no adapter is IP-enabled. EnMchinecode trims it to sixteen f
            // characters, and each pair becomes F+F = 70 + 70 = 140, and 140 % 10 = 0, giving the
            // code 100000000.
            return "fffffffffffffffffff";
        }
        

        // Function Name: EnMchinecode
        public string EnMchinecode()
        {
            string functionReturnValue = default;
            try
            {
                string m_enkey;
                string mac2;
                m_enkey = "";
                mac2 = getnetcode();

                // Only hyphens are removed; any other separator stays and counts toward the
                // sixteen characters.
                mac2 = Strings.Replace(mac2, "-", "", 1, -1);
                // Brings the string to exactly sixteen characters, so the loop below always yields
                // eight digits. Short addresses are padded with F on the right, and longer ones
                // keep their rightmost sixteen.
                if (Strings.Len(mac2) < 16)
                {
                    int loopTo = checked(16 - Strings.Len(mac2));
                    for (int i = 1; i <= loopTo; i++)
                        mac2 = mac2 + "F";
                }

                else if (Strings.Len(mac2) > 16)
                    mac2 = Strings.Right(mac2, 16);

                int j;
                m_enkey = "";
                int loopTo1 = checked(Strings.Len(mac2) - 1);
                // Each pair of characters becomes one digit: the sum of their uppercase character
                // codes, mod 10. Example: 00-1A-2B-3C-4D-5E becomes 001A2B3C4D5EFFFF. Its pairs
                // sum to 96, 114, 116, 118, 120, 122, 140 and 140, giving 64680200.
                for (j = 1; j <= loopTo1; j = j + 2)
                    m_enkey = m_enkey + (checked(Strings.Asc(Strings.UCase(Strings.Mid(mac2, j, 1))) + Strings.Asc(Strings.UCase(Strings.Mid(mac2, j + 1, 1)))) % 10).ToString();

                // The leading 1 makes the result nine characters long.
                functionReturnValue = "1" + m_enkey;
            }
            catch (Exception)
            {
                // Any failure, including one in the WMI query, returns this fixed value instead of
                // throwing.
                functionReturnValue = "455360696";
            }

            return functionReturnValue;

        }
        
    }}
