/*
 * Checks that a SingleInstance reports Exists only while another instance holds the same id, and
 * that Release frees the id.
 */
using System;
using Privifen.Library.Tools;
using Xunit;

namespace Privifen.Tests.Tools
{
    public class SingleInstanceTests
    {
        [Fact]
        public void SecondInstanceSeesTheFirstAndReleaseFreesIt()
        {
            // A fresh GUID keeps the id unique, so no earlier run or other process holds it.
            string id = "Privifen.Tests." + Guid.NewGuid();
            SingleInstance first = new SingleInstance(id);
            SingleInstance second = new SingleInstance(id);
            Assert.False(first.Exists);
            Assert.True(second.Exists);
            first.Release();

            string otherId = "Privifen.Tests." + Guid.NewGuid();
            new SingleInstance(otherId).Release();
            SingleInstance again = new SingleInstance(otherId);
            Assert.False(again.Exists);
            again.Release();
        }
    }
}
