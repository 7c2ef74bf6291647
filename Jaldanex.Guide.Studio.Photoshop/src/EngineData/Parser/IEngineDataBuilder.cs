/*
 * Contract for parsing a raw byte buffer into a single Value.
 */
using Jaldanex.Guide.Studio.Photoshop.EngineData.Parser.Antlr;

namespace Jaldanex.Guide.Studio.Photoshop.EngineData.Parser
{
  internal interface IEngineDataBuilder
  {
    Value Parse(byte[] bytes);
  }
}
