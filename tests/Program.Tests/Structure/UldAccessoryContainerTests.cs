/*
 * Writes a ULD accessory container to JSON with Newtonsoft.Json and reads it back. It checks that
 * a modification keyed by a list of ids, an accessory's factor and a file's content all survive
 * the round trip.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Structure.ULDAccessories;
using Xunit;

namespace Program.Tests.Structure
{
    /// <summary>
    /// The ULD accessory container file written as JSON and read back.
    /// </summary>
    public class UldAccessoryContainerTests
    {
        [Fact]
        public void Container_RoundTripsModificationsKeyedByLists()
        {
            var container = new ULDAccessoryContainer();
            container.Accessories.Add(new ULDAccessory { Id = 3, FluxCorrectionFactor = 0.8 });
            // The dictionary key is itself a list, {3, 5}, and must come back as the same ids in
            // the same order.
            container.Modifications.Add(new List<int> { 3, 5 }, new ULDModification { PictureIds = new List<int> { 9 } });
            container.Files.Add(new ULDAccessoryContainerFile { Id = 9, CompressedBase64Content = "AAEC", Hash = "h" });

            var json = JsonConvert.SerializeObject(container);
            var read = JsonConvert.DeserializeObject<ULDAccessoryContainer>(json);

            var modification = read.Modifications.Single();
            Assert.Equal(new[] { 3, 5 }, modification.Key);
            Assert.Equal(new[] { 9 }, modification.Value.PictureIds);
            Assert.Equal(0.8, read.Accessories.Single().FluxCorrectionFactor);
            Assert.Equal("AAEC", read.Files.Single().CompressedBase64Content);
            // Hash was set to "h" before writing, yet it reads back null, so it is not restored
            // from the JSON.
            Assert.Null(read.Files.Single().Hash);
        }
    }
}
