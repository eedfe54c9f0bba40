/*
 * Checks how ParameterCollection names, finds, joins, clones and copies its parameters, and how a
 * Parameter with no name or value prints, compares and hashes.
 */
using System;
using System.Collections;
using Privifen.Library.Data;
using Xunit;

namespace Privifen.Tests.Data
{
    public class ParameterTests
    {
        [Fact]
        public void ArraysJoinLookupIgnoresCaseAndUnnamedGetNames()
        {
            ParameterCollection parameters = new ParameterCollection();
            parameters.Add("Kinds", new[] { "laptop", "desktop" });
            // An unnamed parameter is named "Parameter" followed by its index, so this one at
            // index 1 becomes Parameter1 and the empty name at index 3 becomes Parameter3.
            parameters.Add(null, new ArrayList { 1, 2 });
            parameters.Add(new Parameter("parameter2", "taken"));
            parameters.Add("", CommonData.Nodes("text"));

            // Arrays and ArrayLists are joined with "|", and lookup by name ignores case.
            Assert.Equal("laptop|desktop", parameters["KINDS"].ToQueryValue());
            Assert.Equal("Parameter1=1|2", parameters[1].ToString());
            Assert.Equal("Parameter3=text", parameters[3].ToString());
            // Equality compares the joined values, so the array and the string "1|2" are equal.
            Assert.True(new Parameter("a", new[] { "1", "2" }) == new Parameter("a", "1|2"));
            Assert.Throws<ArgumentOutOfRangeException>(() => parameters["missing"]);

            ParameterCollection clone = parameters.Clone();
            Assert.True(clone == parameters);
            Assert.NotSame(parameters[0], clone[0]);
            clone.RemoveAt("kinds");
            parameters.Copy(clone);
            // Copy replaces the whole contents with the clone's, so Kinds is gone.
            Assert.Equal("Parameter1=1|2, parameter2=taken, Parameter3=text", parameters.ToString());
        }

        [Fact]
        public void ParameterWithoutAValuePrintsComparesAndHashes()
        {
            Parameter empty = new Parameter();

            // With no name and no value, the parameter prints as just "="; a null or empty name
            // compares and hashes the same.
            Assert.Equal("=", empty.ToString());
            Assert.True(empty == new Parameter("", null));
            Assert.Equal(new Parameter(null, null).GetHashCode(), empty.GetHashCode());
        }
    }
}
