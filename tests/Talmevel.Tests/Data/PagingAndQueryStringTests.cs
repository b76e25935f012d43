/*
 * Checks two paging helpers. The first finds paging settings for a model type or a property, taken
 * from an attribute on the property, on the model, or on a collection's element type. The second
 * turns a paging parameter object into a URL query. Holder supplies a property with its own
 * attribute, a plain list of User and a property that is not a collection.
 */
using System;
using System.Collections.Generic;
using Talmevel.Data.Public;
using Talmevel.Data.Public.Attributes;
using Talmevel.Data.Public.Models;
using Xunit;

namespace Talmevel.Tests.Data
{
    public class PagingAndQueryStringTests
    {
        private class Holder
        {
            public List<User> Users { get; set; }

            /// <summary>
            /// Overrides User's 50/1000 for this property alone, so FewUsers reports a maximum of 7
            /// while Users keeps 1000.
            /// </summary>
            [PagingSettings(DefaultPageSize = 5, MaxPageSize = 7)]
            public List<User> FewUsers { get; set; }

            public int Count { get; set; }
        }

        [Fact]
        public void GetSettings_ReadsTheModelAttribute_ThePropertyAttribute_OrTheElementType()
        {
            var user = PagingSettingsAttribute.GetSettings(typeof(User));
            Assert.Equal(50, user.DefaultPageSize);
            Assert.Equal(1000, user.MaxPageSize);

            // Holder carries no settings itself, so the shared Undefined instance comes back,
            // checked by reference.
            Assert.Same(PagingSettings.Undefined, PagingSettingsAttribute.GetSettings(typeof(Holder)));
            Assert.Equal(1000, PagingSettingsAttribute.GetPropertySettings(typeof(Holder), nameof(Holder.Users)).MaxPageSize);
            Assert.Equal(7, PagingSettingsAttribute.GetPropertySettings(typeof(Holder), nameof(Holder.FewUsers)).MaxPageSize);
            // An int property has no element type to fall back on, so it also yields Undefined.
            Assert.Same(PagingSettings.Undefined, PagingSettingsAttribute.GetPropertySettings(typeof(Holder), nameof(Holder.Count)));
            var items = PagingSettingsAttribute.GetPropertySettings(typeof(PlaylistWithItems), nameof(PlaylistWithItems.Items));
            Assert.Equal((50, 1000), (items.DefaultPageSize, items.MaxPageSize));
            // A property name the type lacks raises ArgumentException rather than returning
            // Undefined.
            Assert.Throws<ArgumentException>(() => PagingSettingsAttribute.GetPropertySettings(typeof(Holder), "Nope"));
        }

        [Fact]
        public void PagingObject_BecomesAnEncodedQueryOfItsNonDefaultValues()
        {
            // ComputeHasMorePages set to false does not appear in the expected query below.
            var paging = new PagingParameters { Page = 2, PageSize = 25, Sort = "Name & Date", ComputeHasMorePages = false };

            var builder = new UriBuilder("https://host.example/api/folders?old=1");
            // The old=1 parameter is missing from the expected result, so SetQueryParameters
            // replaces the existing query rather than appending to it.
            builder.SetQueryParameters(paging.ToNameValueCollection());

            // The space becomes %20 and the ampersand %26, so Sort stays a single value.
            Assert.Equal("?Page=2&PageSize=25&Sort=Name%20%26%20Date", builder.Uri.Query);
        }
    }
}
