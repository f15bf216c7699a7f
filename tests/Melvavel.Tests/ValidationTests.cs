/*
 * Drives the string extension IsEmailVaild through a table of inputs, each row giving the text,
 * whether single-address mode is on, and the expected verdict.
 */
using Melvavel.Helper;
using Xunit;

namespace Melvavel.Tests
{
    /// <summary>
    /// The e-mail rules that the report and user screens rest on.
    /// </summary>
    public class ValidationTests
    {
        /// <summary>
        /// The rows expect a semicolon-joined pair to pass only when single is false, and every
        /// address to need text before the @, a dot in the domain and no trailing dot.
        /// </summary>
        [Theory]
        [InlineData("anna@lab.example", true, true)]
        [InlineData("anna@lab.example;ben@lab.example", false, true)]
        [InlineData("anna@lab.example;ben@lab.example", true, false)]
        [InlineData("anna.lab.example", true, false)]
        [InlineData("anna@lab.example.", true, false)]
        [InlineData("@lab.example", true, false)]
        [InlineData("anna@lab", true, false)]
        [InlineData("anna@lab.example;ben", false, false)]
        public void EmailRules(string emails, bool single, bool valid)
        {
            Assert.Equal(valid, emails.IsEmailVaild(single));
        }
    }
}
