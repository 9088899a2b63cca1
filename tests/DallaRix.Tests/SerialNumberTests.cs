/*
 * Checks CLsSNCheck's shared instance. CheckSN returns 0 for keys of the wrong length or content.
 * GetVerBySN reads an edition code from a serial, and GetVerName turns that code into a display
 * name. GetMachineCode must return one fixed string.
 */
using ClassLibrarySN;
using Xunit;

namespace DallaRix.Tests
{
    public class SerialNumberTests
    {
        [Theory]
        [InlineData("")]
        [InlineData("abc")]
        [InlineData("abcdefghijklmnop")]
        [InlineData("a7xbq3mn5kdzr4c6")]
        public void CheckSN_RefusesWrongKeys(string key)
        {
            // The keys cover an empty key, a short key and two 16-character keys, and CheckSN must
            // return 0 for each.
            Assert.Equal(0, CLsSNCheck.Instance.CheckSN(key));
        }

        /// <summary>
        /// The serials differ only in their first and ninth characters, so in these cases those two
        /// characters alone choose the edition code.
        /// </summary>
        [Theory]
        [InlineData("E0000000X0000000", "ENFR")]
        [InlineData("a0000000n0000000", "ENET")]
        [InlineData("a0000000S0000000", "ENEDUP")]
        [InlineData("a0000000g0000000", "ENEDUE")]
        [InlineData("a0000000W0000000", "ENLV")]
        [InlineData("a0000000P0000000", "ENKIDDEMO")]
        [InlineData("a0000000Q0000000", "ENPR")]
        [InlineData("a0000000x0000000", "ENUL")]
        public void GetVerBySN_MapsTheLettersToEditions(string serial, string edition)
        {
            Assert.Equal(edition, CLsSNCheck.Instance.GetVerBySN(serial));
        }

        [Theory]
        [InlineData("ENET", "DallaRix Professional")]
        [InlineData("ENEDUP", "DallaRix Educational Silver")]
        [InlineData("ENEDUE", "DallaRix Educational Gold")]
        [InlineData("ENLV", "Dallarix Development")]
        [InlineData("ENKIDDEMO", "DallaRix Educational Platinum")]
        [InlineData("ENPR", "DallaRix Personal")]
        [InlineData("ENUL", "DallaRix Ultimate")]
        [InlineData("ENFR", "")]
        public void GetVerName_MapsCodesToNames(string code, string name)
        {
            // Seven codes map to display names, and ENFR maps to an empty string.
            Assert.Equal(name, CLsSNCheck.Instance.GetVerName(code));
        }

        [Fact]
        public void GetMachineCode_FallsBackWithoutWmi()
        {
            Assert.Equal("455360696", CLsSNCheck.Instance.GetMachineCode());
        }
    }
}
