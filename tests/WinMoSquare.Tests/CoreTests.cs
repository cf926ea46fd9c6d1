/*
 * Checks the building blocks on their own, with no UI: the static Factory's registration and
 * caching, saving and loading settings through Configuration, string parsing fallbacks, and how
 * JsonHelper unwraps top-level keys.
 */
using System;
using System.IO;
using Belbetix.Core;
using Belbetix.Core.Extensions;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.Helpers;
using Xunit;

namespace WinMoSquare.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// These types are private to this class, so no other test can register them with the
        /// process-wide Factory. The first registration seen here is therefore the first one ever
        /// made.
        /// </summary>
        interface IFirst { }
        interface ISecond { }
        interface INever { }
        class Impl : IFirst, ISecond { public string Name; }

        [Fact]
        public void Factory_registers_resolves_keeps_first_and_refreshes()
        {
            Factory.Register<IFirst>(() => new Impl { Name = "a" });
            // A second registration without the refresh flag is ignored, so resolving still yields
            // the "a" instance, and the same object on every call.
            Factory.Register<IFirst>(() => new Impl { Name = "b" });
            var first = Factory.Resolve<IFirst>();
            Assert.Equal("a", ((Impl)first).Name);
            Assert.Same(first, Factory.Resolve<IFirst>());

            Factory.Register<ISecond>(() => new Impl { Name = "x" });
            // Resolving here caches an "x" instance. Passing true on the next registration
            // replaces it, so the following resolve builds a "y" instance.
            Factory.Resolve<ISecond>();
            Factory.Register<ISecond>(() => new Impl { Name = "y" }, true);
            Assert.Equal("y", ((Impl)Factory.Resolve<ISecond>()).Name);

            Assert.Throws<FactoryException>(() => Factory.Resolve<INever>());
        }

        [Fact]
        public void Configuration_saves_loads_and_deletes()
        {
            TestEnvironment.Init();
            var config = new Configuration();
            config.Save(new AppSettings { Credentials = "abc" });
            Assert.Equal("abc", Configuration.LoadConfiguration<AppSettings>().Credentials);
            config.Delete();
            Assert.Null(Configuration.LoadConfiguration<AppSettings>());
        }

        [Fact]
        public void StringExtensions_fall_back_on_bad_input()
        {
            Assert.Equal(7, "x".ToLong(7));
            Assert.Equal(12, "12".ToLong(7));
            double value;
            Assert.False("abc".TryParse(out value));
            Assert.True(double.IsNaN(value));
        }

        [Fact]
        public void JsonHelper_reads_lists_and_treats_short_null_as_nothing()
        {
            var list = JsonHelper.DeserializeList<Badge>("{\"badges\":[{\"id\":\"1\",\"name\":\"Newbie\"},{\"id\":\"2\",\"name\":\"Local\"}]}", "badges");
            Assert.Equal(new[] { "Newbie", "Local" }, new[] { list[0].name, list[1].name });
            Assert.Null(JsonHelper.DeserializeEntity<User>("{\"user\":null}", "user"));
            // CleanJson removes only the outer "user" wrapper and its closing brace. The nested
            // checkin and venue objects, and the field after them, stay as they were.
            Assert.Equal("{\"id\":\"1\",\"checkin\":{\"id\":\"7\",\"venue\":{\"id\":\"2\"}},\"firstname\":\"Jon\"}",
                JsonHelper.CleanJson("{\"user\":{\"id\":\"1\",\"checkin\":{\"id\":\"7\",\"venue\":{\"id\":\"2\"}},\"firstname\":\"Jon\"}}"));
        }
    }
}
