/*
 * Checks the static pools in ResourcePools<T>. A recycled list, hash set or stack comes back
 * empty, the next Obtain hands out that same instance, and ResourcePool.ClearAll drops the pooled
 * instances. The last test expects the key check to throw an exception whose message names
 * AppIntegrity.
 */
using System;
using System.Collections.Generic;
using App.Integrity;
using DigitalRune;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The two library parts: 001's global resource pools and 002's assembly key check.
    /// </summary>
    public class LibraryTests
    {
        [Fact]
        public void ListsPoolServesARecycledListClearedAndAgain()
        {
            List<int> list = ResourcePools<int>.Lists.Obtain();
            list.Add(7);

            ResourcePools<int>.Lists.Recycle(list);

            // Recycle empties the list in place, so the caller's own reference sees it empty.
            Assert.Empty(list);
            Assert.Same(list, ResourcePools<int>.Lists.Obtain());
        }

        [Fact]
        public void HashSetsAndStacksAreClearedOnRecycle()
        {
            HashSet<string> set = ResourcePools<string>.HashSets.Obtain();
            Stack<string> stack = ResourcePools<string>.Stacks.Obtain();
            set.Add("a");
            stack.Push("b");

            ResourcePools<string>.HashSets.Recycle(set);
            ResourcePools<string>.Stacks.Recycle(stack);

            Assert.Empty(set);
            Assert.Empty(stack);
            Assert.Same(stack, ResourcePools<string>.Stacks.Obtain());
        }

        [Fact]
        public void ClearAllDropsPooledInstances()
        {
            Stack<long> stack = ResourcePools<long>.Stacks.Obtain();
            ResourcePools<long>.Stacks.Recycle(stack);

            ResourcePool.ClearAll();

            // After ClearAll, Obtain must create a new stack rather than return the recycled one.
            Assert.NotSame(stack, ResourcePools<long>.Stacks.Obtain());
        }

        [Fact]
        public void KeyCheckRefusesNamingTheAssembly()
        {
            Exception e = Assert.Throws<Exception>(() => AssemblyKeyVerifier.VerifyPublicKeyToken());

            Assert.Contains("AppIntegrity", e.Message);
        }
    }
}
