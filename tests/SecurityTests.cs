/*
 * Unit tests that pin the observable contract of the activation and helper classes. A code
 * validates only against the MAC it was generated for, and a dated code reads back its end date
 * with the time of day dropped. Undated or undecodable codes report yesterday as their expiry. DES
 * string encryption round-trips and yields null on bad input, MD5 output is Base64, and random
 * strings draw only from the given alphabet.
 */
#region

using System;
using Helper;
using LorlaLix.Security;
using Xunit;
using Activator = LorlaLix.Security.Activator;

#endregion

namespace Tests
{
    public class SecurityTests
    {
        /// <summary>
        /// Dash and colon separators both appear, so generation and checking are exercised with
        /// either MAC format.
        /// </summary>
        private const string Mac = "00-1A-2B-3C-4D-5E";
        private const string OtherMac = "A4:5E:60:C1:22:07";
        private const string NotACode = "x7kNOTACODE";

        [Fact]
        public void PermanentCodeIsAcceptedOnlyForItsMac()
        {
            var code = Activator.GenerateActivateCode(Mac);
            Assert.True(Activator.IsEqual(code, Mac));
            Assert.False(Activator.IsEqual(code, OtherMac));
            Assert.False(Activator.IsEqual(NotACode, Mac));
        }

        [Fact]
        public void DatedCodeIsAcceptedAndReadsBackItsEndDate()
        {
            // A time of 15:45 is passed so the expiry assertion below shows that only the date
            // part is kept.
            var code = Activator.GenerateActivateCode(OtherMac, new DateTime(2027, 6, 30, 15, 45, 0));
            Assert.True(Activator.IsEqual(code, OtherMac));
            Assert.False(Activator.IsEqual(code, Mac));
            Assert.Equal(new DateTime(2027, 6, 30), Activator.GetExpirationDateFromActivateCode(code));
        }

        [Fact]
        public void CodeWithoutDateOrThatDoesNotDecodeReadsAsExpiredYesterday()
        {
            foreach (var code in new[] {Activator.GenerateActivateCode(Mac), NotACode})
            {
                // The bounds are taken before and after the call to bracket the moment one day
                // ago, so the check holds even if the clock advances between reads.
                var before = DateTime.Now.AddDays(-1);
                var expiration = Activator.GetExpirationDateFromActivateCode(code);
                Assert.InRange(expiration, before, DateTime.Now.AddDays(-1));
            }
        }

        [Theory]
        [InlineData("hello")]
        [InlineData("应用代码 ünïcode")]
        public void AppCodeDecryptsToTheOriginalString(string appCode)
        {
            Assert.Equal(appCode, DESHelper.DecryptString(DESHelper.EncryptString(appCode)));
        }

        [Fact]
        public void StringThatIsNoCodeDecryptsToNull()
        {
            Assert.Null(DESHelper.DecryptString("not base64!"));
        }

        [Fact]
        public void MD5IsBase64OfTheUtf8Digest()
        {
            Assert.Equal("kAFQmDzST7DWlj99KOF/cg==", Activator.MD5("abc"));
        }

        [Fact]
        public void RandomStringTakesEachCharacterFromSource()
        {
            var s = Activator.GetRandomString("abc", 50);
            Assert.Equal(50, s.Length);
            Assert.All(s, c => Assert.Contains(c, "abc"));
        }

        [Fact]
        public void UnassignedConnectionTypeIsNotConnected()
        {
            // The enum's zero value must be NotConnected, so an unassigned field reads as having
            // no connection.
            Assert.Equal(InternetConnectedType.NotConnected, default(InternetConnectedType));
        }
    }
}
