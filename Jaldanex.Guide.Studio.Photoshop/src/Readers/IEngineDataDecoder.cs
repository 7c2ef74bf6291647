/*
 * Pulls font size, font family, a named color as an int and a stroke flag out of a parsed
 * text-engine Value.
 */
using Jaldanex.Guide.Studio.Photoshop.EngineData.Parser;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
internal interface IEngineDataDecoder
{
	float GetFontSize(Value engineValue);

	string GetFontFamily(Value engineValue);

	int GetColor(Value engineValue, string name);

	bool GetHasStroke(Value engineValue);
}
}
