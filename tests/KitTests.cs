/*
 * Checks that a string list, converted implicitly to SharedStringList, is wrapped as the same list
 * instance.
 */
using System.Collections.Generic;
using Xunit;

namespace Welravia.Tests
{
    public class KitTests : EngineTest
    {
        [Fact]
        public void AStringListConvertsToASharedStringListKeepingTheList()
        {
            var list = new List<string> { "a", "b" };
            SharedStringList shared = list;
            Assert.Same(list, shared.Value);
        }
    }
}
