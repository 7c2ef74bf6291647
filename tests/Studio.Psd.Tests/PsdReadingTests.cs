/*
 * Drives the PSD readers, taken from a MEF container, over whole files built in memory with
 * PsdBytes, and checks header fields, layer records, text layer properties and channel decoding.
 * Each test builds a file with PsdBytes.File, then calls Read for the parsed PsdFile or
 * DecodeLastLayer where pixel data matters. DecodeLastLayer reads the file and then hands the same
 * stream to the channel reader for each channel of the last layer. LayerSection builds the layer
 * and mask section, which File wraps in its own length block.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Text;
using Jaldanex.Guide.Studio.Photoshop.Readers;
using Xunit;

namespace Jaldanex.Guide.Studio.Photoshop.Tests
{
    public class PsdReadingTests
    {
        /// <summary>
        /// One container over the reader assembly is shared by every test here; readers come from
        /// it by their exported type rather than being constructed.
        /// </summary>
        private static readonly CompositionContainer Container =
            new CompositionContainer(new AssemblyCatalog(typeof(PsdFile).Assembly));

        private static PsdFile Read(byte[] bytes, TestLogger logger = null)
        {
            // Without a logger a fresh TestLogger is used, so only tests that check logged errors
            // pass their own.
            return Container.GetExportedValue<PsdFileReader>().Read(new MemoryStream(bytes), logger ?? new TestLogger());
        }

        /// <summary>Reads the file and decodes the channels of its last layer.</summary>
        private static byte[][] DecodeLastLayer(byte[] bytes)
        {
            var stream = new MemoryStream(bytes);
            // The channels are then read from this same stream, after the file reader has gone
            // through it, not from a new one.
            PsdLayer layer = Container.GetExportedValue<PsdFileReader>().Read(stream, new TestLogger()).Layers.Last();
            var channelReader = Container.GetExportedValue<IPsdChannelImageDataReader>();
            foreach (Channel channel in layer.Channels)
            {
                channelReader.Read(stream, layer, channel);
            }
            // One decoded array per channel, in the order the layer lists its channels.
            return layer.Channels.Select(c => c.ChannelImage.Data).ToArray();
        }

        /// <summary>A layer and mask section holding the records, then each channel's compression and data.</summary>
        private static byte[] LayerSection(PsdBytes records, int layerCount, params byte[][] channelData)
        {
            // Layer info starts with the int16 layer count; all channel data follows all records,
            // in the order the records declare their channels.
            var info = new PsdBytes().I16(layerCount).Raw(records.ToArray());
            foreach (byte[] data in channelData)
            {
                info.Raw(data);
            }
            // The layer info gets its own length, then an empty global mask length; File adds the
            // outer section length.
            return new PsdBytes().Block(info.ToArray()).I32(0).ToArray();
        }

        [Fact]
        public void ReadsHeaderAndRleMergedImage()
        {
            // 2 x 2 RGB; per channel two rows of RLE: "repeat 5 twice", "literal 7 8".
            var imageData = new PsdBytes().I16(1);
            // Compression 1 (RLE), then six row byte counts, two rows for each of three channels:
            // 2 for the repeat row, 3 for the literal row.
            for (int i = 0; i < 6; i++) imageData.I16(i % 2 == 0 ? 2 : 3);
            // 0xFF is -1 as a signed byte, a repeat of 1 - (-1) = 2 copies of 5; 0x01 is a literal
            // of 2 bytes, 7 and 8.
            for (int i = 0; i < 3; i++) imageData.Raw(0xFF, 5, 0x01, 7, 8);
            // Two zero lengths give an empty layer info and global mask, so the one layer read is
            // the merged image.
            byte[] file = PsdBytes.File(3, 2, 2, 8, ColorMode.Rgb, new PsdBytes().I32(0).I32(0).ToArray(), imageData.ToArray());

            PsdFile psd = Read(file);
            byte[][] channels = DecodeLastLayer(file);

            Assert.Equal((2, 2, (short)8, ColorMode.Rgb, (short)3), (psd.Width, psd.Height, psd.Depth, psd.ColorMode, psd.NumberOfChannels));
            PsdLayer merged = Assert.Single(psd.Layers);
            Assert.True(merged.IsVisible);
            Assert.All(channels, data => Assert.Equal(new byte[] { 5, 5, 7, 8 }, data));
        }

        [Fact]
        public void RefusesFileThatIsNoPsd()
        {
            // The signature is not 8BPS, so the header is refused with an exception rather than
            // with a logged error.
            Assert.Throws<InvalidHeaderException>(() => Read(Encoding.ASCII.GetBytes("GIF89a, not a Photoshop document")));
        }

        [Fact]
        public void RefusesUnsupportedDepthAndColourModeWithMessages()
        {
            var logger = new TestLogger();

            // Depth 1 and Lab colour mode are both unsupported; the 8 zero bytes are empty layer
            // info and mask lengths.
            PsdFile psd = Read(PsdBytes.File(3, 1, 1, 1, ColorMode.Lab, new byte[8], new byte[0]), logger);

            // One error per problem, with the colour mode error second, and no layers come out.
            Assert.Equal(2, logger.Errors.Count);
            Assert.Contains("Lab", logger.Errors[1]);
            Assert.Empty(psd.Layers);
        }

        [Fact]
        public void ReadsLayerRecordsWithUnicodeNamesAndGroups()
        {
            // Records in file order: a divider (lsct 3), an image layer whose name comes from
            // luni, then an open group (lsct 1).
            var records = new PsdBytes()
                .Layer(0, 0, 0, 0, "</Layer group>", 0, new PsdBytes().Info("lsct", new PsdBytes().I32(3).ToArray()).ToArray())
                .Layer(1, 2, 3, 5, "Layer 1", 0x02, new PsdBytes().Info("luni", new PsdBytes().Unicode("Grüße ✓").Raw(0, 0).ToArray()).ToArray(), (0, 8))
                .Layer(0, 0, 0, 0, "Group", 0, new PsdBytes().Info("lsct", new PsdBytes().I32(1).ToArray()).ToArray());
            // Only the middle layer has a channel, declared 8 bytes long, so 8 bytes of channel
            // data follow the records.
            byte[] file = PsdBytes.File(3, 8, 8, 8, ColorMode.Rgb, LayerSection(records, 3, new byte[8]), new byte[0]);

            PsdFile psd = Read(file);

            Assert.Equal(new[] { "</Layer group>", "Grüße ✓", "Group" }, psd.Layers.Select(l => l.Name));
            Assert.Equal(new[] { LayerType.Divider, LayerType.ImageLayer, LayerType.OpenFolder }, psd.Layers.Select(l => l.LayerType));
            PsdLayer image = psd.Layers[1];
            // Flags 0x02 makes the layer hidden.
            Assert.False(image.IsVisible);
            // 200 is the opacity byte that Layer writes for every record.
            Assert.Equal(200, image.Opacity);
            // Top 1, left 2, bottom 3, right 5 give x 2, y 1, width 5 - 2 = 3 and height 3 - 1 =
            // 2.
            Assert.Equal(new System.Drawing.Rectangle(2, 1, 3, 2), image.Rectangle);
        }

        [Fact]
        public void ReadsSixteenBitLayersFromLr16BlockBeforeFillerBytes()
        {
            // 3 x 2, 16 bits: an empty layer info and global mask, the layers in an Lr16 block, then two filler bytes.
            var records = new PsdBytes().Layer(0, 0, 2, 3, "Deep", 0, new byte[0], (0, 2));
            // The Lr16 content is laid out like layer info: count 1, the record, then the
            // channel's 2 declared bytes, here only a raw compression word.
            byte[] lr16 = new PsdBytes().I16(1).Raw(records.ToArray()).I16(0).ToArray();
            // The Lr16 block follows an empty layer info and global mask, and two filler zero
            // bytes come after it.
            byte[] layerAndMask = new PsdBytes().I32(0).I32(0).Info("Lr16", lr16).Raw(0, 0).ToArray();

            PsdFile psd = Read(PsdBytes.File(3, 3, 2, 16, ColorMode.Rgb, layerAndMask, new byte[0]));

            Assert.Equal((3, 2, (short)16), (psd.Width, psd.Height, psd.Depth));
            PsdLayer layer = Assert.Single(psd.Layers);
            // Bottom 2 and right 3 give a 3 x 2 rectangle at the origin.
            Assert.Equal(("Deep", new System.Drawing.Rectangle(0, 0, 3, 2)), (layer.Name, layer.Rectangle));
        }

        [Fact]
        public void ReadsTextLayerFromDescriptorAndEngineData()
        {
            const string engineData =
                "\n<<\n\t/EngineDict << /StyleRun << /RunArray [ << /StyleSheet << /StyleSheetData << /Font 0 /FontSize 24.0" +
                " /FillColor << /Type 1 /Values [ 1.0 1.0 .0 .5 ] >> >> >> >> ] >> >>\n" +
                "\t/ResourceDict << /FontSet [ << /Name (\u00FE\u00FF\0F\0o\0n\0t\0 \0\\(\0A\0\\)) /Script 0 >> ] >>\n>>";
            var bounds = new PsdBytes().Unicode("").I32(0).Ascii("bnds").I32(4);
            foreach (var (key, value) in new[] { ("Left", 0.0), ("Top ", -12.0), ("Rght", 50.0), ("Btom", 3.0) })
            {
                bounds.I32(0).Ascii(key).Ascii("UntF").Ascii("#Pnt").F64(value);
            }
            // Transform scale 2, 0, 0, 2 and translation 10, 20, then text version 50 and
            // descriptor version 16; the TxLr descriptor holds three items: the text, the engine
            // data and the bounds object.
            var typeTool = new PsdBytes().I16(1).F64(2).F64(0).F64(0).F64(2).F64(10).F64(20).I16(50).I32(16)
                .Unicode("").I32(0).Ascii("TxLr").I32(3)
                .I32(0).Ascii("Txt ").Ascii("TEXT").Unicode("Hi\rthere\0")
                .I32(10).Ascii("EngineData").Ascii("tdta").Block(Encoding.Latin1.GetBytes(engineData))
                .I32(6).Ascii("bounds").Ascii("Objc").Raw(bounds.ToArray());
            var records = new PsdBytes().Layer(0, 0, 0, 0, "Hi", 0, new PsdBytes().Info("TySh", typeTool.ToArray()).ToArray());

            PsdLayer text = Read(PsdBytes.File(3, 8, 8, 8, ColorMode.Rgb, LayerSection(records, 1), new byte[0])).Layers.Single();

            Assert.Equal(LayerType.TextLayer, text.LayerType);
            // The carriage return comes back as a literal backslash-n, and the trailing null is
            // dropped.
            Assert.Equal("Hi\\nthere", text.Text);
            // Bounds are scaled by 2 and moved by the translation: left 10 + 2 * 0 = 10, top 20 +
            // 2 * -12 = -4, right 10 + 2 * 50 = 110, bottom 20 + 2 * 3 = 26.
            Assert.Equal(System.Drawing.Rectangle.FromLTRB(10, -4, 110, 26), text.Rectangle);
            // The size comes from the style run; the font name is UTF-16 behind a byte order mark,
            // with escaped parentheses, and reads back as Font (A).
            Assert.Equal((24f, "Font (A)"), (text.FontSize, text.FontFamily));
            // The expected colour packs four bytes into an int32, with the .5 value as 128 and .0
            // as 0.
            Assert.Equal(BitConverter.ToInt32(new byte[] { 255, 128, 0, 255 }, 0), text.FillColor);
        }

        [Fact]
        public void DecodesRawRleAndZipChannels()
        {
            // 100 x 100 layer: red raw, green RLE (row byte counts first, each row "repeat 9 100 times"),
            // blue ZIP of data that does not inflate in one read.
            byte[] pixels = new byte[100 * 100];
            new Random(1).NextBytes(pixels);
            byte[] raw = new PsdBytes().I16(0).Raw(pixels).ToArray();
            var rle = new PsdBytes().I16(1);
            // Each RLE row takes 2 bytes.
            for (int row = 0; row < 100; row++) rle.I16(2);
            // 0x9D is -99 as a signed byte, so 1 - (-99) = 100 copies of 9 fill each row.
            for (int row = 0; row < 100; row++) rle.Raw(0x9D, 9);
            // Compression 2 is ZIP without prediction; the zlib checksum is only zero bytes.
            byte[] zip = new PsdBytes().I16(2).Raw(PsdBytes.Zip(pixels)).ToArray();
            // Each declared channel length covers the 2-byte compression word as well as the data.
            var records = new PsdBytes().Layer(0, 0, 100, 100, "Pixels", 0, new byte[0], (0, raw.Length), (1, rle.ToArray().Length), (2, zip.Length));
            byte[] file = PsdBytes.File(3, 100, 100, 8, ColorMode.Rgb, LayerSection(records, 1, raw, rle.ToArray(), zip), new byte[0]);

            byte[][] channels = DecodeLastLayer(file);

            Assert.Equal(pixels, channels[0]);
            Assert.Equal(Enumerable.Repeat((byte)9, 100 * 100), channels[1]);
            Assert.Equal(pixels, channels[2]);
        }

        [Fact]
        public void DecodesSixteenBitRleLittleEndian()
        {
            // 16 bits, one row "literal 01 02 01 03": 0x0102, 0x0103, decoded little-endian as raw and ZIP are.
            byte[] rle = new PsdBytes().I16(1).I16(5).Raw(0x03, 0x01, 0x02, 0x01, 0x03).ToArray();
            // Compression 1, one row of 5 bytes; 0x03 starts a literal run of 4 bytes, the
            // big-endian values 0x0102 and 0x0103.
            var records = new PsdBytes().Layer(0, 0, 1, 2, "Deep", 0, new byte[0], (0, rle.Length));
            byte[] file = PsdBytes.File(3, 2, 1, 16, ColorMode.Rgb, LayerSection(records, 1, rle), new byte[0]);

            // Each 16-bit value comes out with its two bytes swapped.
            Assert.Equal(new byte[] { 0x02, 0x01, 0x03, 0x01 }, DecodeLastLayer(file).Single());
        }

        [Theory]
        // 16 bits: 0x0102, 0x0103 stored as differences; decoded little-endian.
        [InlineData(16, new byte[] { 0x01, 0x02, 0x00, 0x01 }, new byte[] { 0x02, 0x01, 0x03, 0x01 })]
        // 32 bits: 1.0f and 0.5f stored as byte planes of differences; decoded to little-endian floats.
        [InlineData(32, new byte[] { 0x3F, 0x00, 0x41, 0x80, 0, 0, 0, 0 }, new byte[] { 0, 0, 0x80, 0x3F, 0, 0, 0, 0x3F })]
        public void DecodesZipWithPrediction(short depth, byte[] predicted, byte[] expected)
        {
            // Compression 3 is ZIP with prediction.
            byte[] zip = new PsdBytes().I16(3).Raw(PsdBytes.Zip(predicted)).ToArray();
            var records = new PsdBytes().Layer(0, 0, 1, 2, "Deep", 0, new byte[0], (0, zip.Length));
            byte[] file = PsdBytes.File(3, 2, 1, depth, ColorMode.Rgb, LayerSection(records, 1, zip), new byte[0]);

            // For 32 bits, adding each byte to the one before it across the 8-byte row gives 3F 3F
            // 80 00 00 00 00 00, with 0x80 + 0x80 wrapping to 0; taken as four planes of two bytes
            // this is 3F 80 00 00 (1.0f) and 3F 00 00 00 (0.5f). For 16 bits, 0x0102 plus 0x0001
            // gives 0x0103.
            Assert.Equal(expected, DecodeLastLayer(file).Single());
        }
    }
}
