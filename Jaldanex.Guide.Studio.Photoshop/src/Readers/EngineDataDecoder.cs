/*
 * Pulls text properties (font size, font family, a named colour and a stroke flag) out of a parsed
 * engine-data Value tree. Most lookups go through the first style run's StyleSheetData, but the
 * stroke flag comes from the resource dictionary's normal style sheet. Each public getter catches
 * any exception, such as a missing key, a bad index or an unknown colour type, and returns a fixed
 * default instead. Colours are turned into four bytes in the order alpha, blue, green, red and
 * packed into an int.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Photoshop.EngineData.Parser;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    [Export(typeof(IEngineDataDecoder))]
    internal class EngineDataDecoder : IEngineDataDecoder
    {
        /// <summary>
        /// Returned by GetFontSize whenever the lookup throws. DEFAULT_FAMILY plays the same role
        /// for GetFontFamily.
        /// </summary>
        private const float DEFAULT_SIZE = 30;
        private const string DEFAULT_FAMILY = "PT Sans Narrow";

        public float GetFontSize(Value engineValue)
        {
            try
            {
                return GetStyleSheetDataForParagraph(engineValue)["FontSize"].AsFloat();
            }
            catch (Exception)
            {
                return DEFAULT_SIZE;
            }
        }

        public string GetFontFamily(Value engineValue)
        {
            try
            {
                return GetFontName(engineValue);
            }
            catch (Exception)
            {
                return DEFAULT_FAMILY;
            }
        }

        public int GetColor(Value engineValue, string name)
        {
            // With the byte packing used by GetColor, 0xFF on a little-endian machine is alpha 255
            // with red, green and blue all 0, so a failed lookup gives opaque black.
            const int FULL_ALPHA = 0xFF;
            try
            {
                var styleSheetDataForParagraph = GetStyleSheetDataForParagraph(engineValue);
                Value colorData = styleSheetDataForParagraph[name];

                byte[] color = GetColorBytes(colorData);
                // The bytes are {alpha, b, g, r}. On a little-endian machine the int is r<<24 |
                // g<<16 | b<<8 | alpha. For example, opaque red becomes 0xFF0000FF.
                return BitConverter.ToInt32(color, 0);
            }
            catch (Exception)
            {
                return FULL_ALPHA;
            }
        }

        public bool GetHasStroke(Value engineValue)
        {
            try
            {
                return GetStrokeFlag(engineValue);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static Value GetStyleSheetDataForParagraph(Value engineValue)
        {
            // Looks up the key path EngineDict/StyleRun/RunArray, takes entry 0, then
            // StyleSheet/StyleSheetData. Only the first style run is used, so later runs with
            // other styles are ignored.
            Value fontSizeData = engineValue["EngineDict/StyleRun/RunArray"][0]["StyleSheet/StyleSheetData"];
            return fontSizeData;
        }

        private string GetFontName(Value engineValue)
        {
            // The style sheet's Font value is an index into ResourceDict/FontSet. Index 2, for
            // example, selects the third font entry, and that entry's Name is returned.
            int fontToUse = GetFontToUse(engineValue).AsInt();
            Value font = GetFont(engineValue, fontToUse);
            string fontName = font["Name"].AsString();
            return fontName;
        }

        private static Value GetFontToUse(Value engineValue)
        {
            return GetStyleSheetDataForParagraph(engineValue)["Font"];
        }

        private Value GetFont(Value engineValue, int fontToUse)
        {
            return engineValue["ResourceDict"]["FontSet"][fontToUse];
        }

        private bool GetStrokeFlag(Value engineValue)
        {
            Value styleSheetData = GetStyleSheetData(engineValue);
            return styleSheetData["StrokeFlag"].AsBool();
        }

        private static Value GetStyleSheetData(Value engineValue)
        {
            Value resourceDict = engineValue["ResourceDict"];
            // Unlike the other getters, the stroke flag comes from the style sheet that
            // TheNormalStyleSheet points to in StyleSheetSet, not from the first style run.
            int theNormalStyleSheetIndex = resourceDict["TheNormalStyleSheet"].AsInt();
            Value styleSheet = resourceDict["StyleSheetSet"][theNormalStyleSheetIndex];
            Value styleSheetData = styleSheet["StyleSheetData"];
            return styleSheetData;
        }

        private static byte[] GetColorBytes(Value color)
        {
            Value values = color["Values"];
            // Type selects how Values is read: ARGB expects four floats and ACMYK expects five.
            // Any other type throws, and GetColor turns that into its default.
            var colorType = (TextColorType)color["Type"].AsInt();

            switch (colorType)
            {
                case (TextColorType.ARGB):
                    return RgbaColor(values);
                case (TextColorType.ACMYK):
                    return CmykColor(values);
                default:
                    throw new ArgumentException("ColorType for text is unknown");
            }
        }

        private static byte[] RgbaColor(Value values)
        {
            // Take(4) ignores extra values. If there are fewer than four, the index reads below
            // throw, and the exception reaches GetColor's catch.
            IEnumerable<float> valueList = GetNumberOfFloats(values, 4);
            var convertedValues = valueList.Select(GetColorByte).ToArray();
            byte alpha = convertedValues[0];
            byte r = convertedValues[1];
            byte g = convertedValues[2];
            byte b = convertedValues[3];
            // The order is reversed relative to the input, so that BitConverter.ToInt32 in
            // GetColor packs red into the high byte.
            return new[] { alpha, b, g, r };
        }


        private static byte[] CmykColor(Value values)
        {
            float[] valueList = GetNumberOfFloats(values, 5).ToArray();
            float alpha = valueList[0];
            float c = valueList[1];
            float m = valueList[2];
            float y = valueList[3];
            float k = valueList[4];

            byte alphaAsColorByte = GetColorByte(alpha);
            // Each of c, m and y is combined with k as (1 - value) * (1 - k) * 255. For example, c
            // = 0.2 and k = 0.5 give 0.8 * 0.5 = 0.4, so red = 102.
            byte r = RgbConvert(c, k);
            byte g = RgbConvert(m, k);
            byte b = RgbConvert(y, k);

            return new[] { alphaAsColorByte, b, g, r };
        }

        private static IEnumerable<float> GetNumberOfFloats(Value values, int number)
        {
            return GetNumberOfValues(values, number).Select(val => val.AsFloat());
        }

        private static IEnumerable<Value> GetNumberOfValues(Value values, int number)
        {
            return values.AsEnumerable().Take(number);
        }

        private static byte RgbConvert(float cmy, float k)
        {
            return GetColorByte((1 - cmy) * (1 - k));
        }

        private static byte GetColorByte(float value)
        {
            // Scales a 0..1 float to 0..255. Math.Round uses banker's rounding by default, so 0.5
            // * 255 = 127.5 becomes 128 and 0.3 * 255 = 76.5 becomes 76.
            return (byte)Math.Round(value * 255);
        }
    }
}
