namespace Jaldanex.Guide.Studio.Migration.From62
{
    /// <summary>The stored values of a touch behavior (TypeNames62.VALUE_WHOLE_AREA, VALUE_VISIBLE_PIXELS).</summary>
    public enum BehaviorTypeEnum
    {
        EntirePrescaler = TypeNames62.VALUE_WHOLE_AREA,
        VisiblePixels = TypeNames62.VALUE_VISIBLE_PIXELS
    }
}
