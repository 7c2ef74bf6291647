/*
 * Unit tests for the version, equality, export and file-name helpers. Each test calls the helper
 * directly and checks its result, with no composition container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Utilities;
using Xunit;

namespace Jaldanex.Guide.Tests
{
    public class ApplicationVersionTests
    {
        [Fact]
        public void ParseReadsRevisionAndSuffix()
        {
            // The fourth number becomes Revision (1234), and the text from the dash on becomes
            // Suffix ("-beta").
            var version = ApplicationVersion.Parse("6.8.1.1234-beta");

            Assert.Equal("6.8.1.1234-beta", version.VersionString);
            Assert.Equal(1234, version.Revision);
            Assert.Equal("-beta", version.Suffix);
        }

        [Fact]
        public void ParseRefusesText()
        {
            Assert.Throws<FormatException>(() => ApplicationVersion.Parse("six.eight"));
        }

        [Fact]
        public void PartsCompareFromMostSignificant()
        {
            // Parts are compared as numbers, so a minor version of 10 beats 8, and a missing
            // fourth part does not make 6.10.0 smaller.
            Assert.True(ApplicationVersion.Parse("6.10.0") > ApplicationVersion.Parse("6.8.9.99"));
            Assert.True(new ApplicationVersion(6, 8, 0, 2) < new ApplicationVersion(6, 8, 0, 10));
        }

        [Fact]
        public void UnspecifiedRevisionMatchesAnyRevision()
        {
            // ToShortVersion drops both the revision 77 and the "-rc" suffix.
            var shortVersion = ApplicationVersion.Parse("6.8.1.77-rc").ToShortVersion();

            // The short version equals a version with revision 5, because an unspecified revision
            // matches any revision.
            Assert.Equal(new ApplicationVersion(6, 8, 1, 5), shortVersion);
            Assert.Equal("6.8.1", shortVersion.VersionString);
        }
    }

    public class EqualityBuilderTests
    {
        [Fact]
        public void SequencesCompareByElements()
        {
            Assert.True(EqualityBuilder.Create().Compare(new[] { 1, 2 }, new[] { 1, 2 }).Result);
            Assert.False(EqualityBuilder.Create().Compare(new[] { 1, 2 }, new[] { 1, 3 }).Result);
        }

        [Fact]
        public void FirstDifferenceDecides()
        {
            // The first comparison differs, so the equal second pair cannot turn the result back
            // to true.
            Assert.False(EqualityBuilder.Create().Compare("a", "b").Compare("c", "c").Result);
        }
    }

    public class ExportFactoryCollectionTests
    {
        [Fact]
        public void DisposeReleasesTheExportsValuesGave()
        {
            var released = new List<object>();
            var factory = new ExportFactory<object>(() =>
            {
                var export = new object();
                return Tuple.Create(export, (Action)(() => released.Add(export)));
            });
            // The factory's second tuple item is the release action; the collection runs it when
            // the created exports are disposed.
            var exports = ExportFactoryCollection.FromImports(new[] { factory }).CreateExports();

            var value = exports.Values.Single();
            exports.Dispose();

            // Exactly one value was created, and disposing released exactly that value once.
            Assert.Equal(new[] { value }, released);
        }
    }

    public class FilenameUtilsTests
    {
        [Fact]
        public void InvalidCharactersAreReplaced()
        {
            Assert.Equal("a_b", FilenameUtils.ReplaceInvalidChars("a/b", "_"));
        }
    }
}
