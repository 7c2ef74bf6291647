/*
 * An input gesture that fires only for a mouse wheel turn in one direction. The base MouseGesture,
 * built with WheelClick and optional modifier keys, checks the action and modifiers first. Matches
 * then reads the sign of the wheel delta.
 */
using System.Windows.Input;

namespace Jaldanex.Guide.Ui.Tools
{
    public class MouseWheelGesture : MouseGesture
    {
        public MouseWheelGesture(WheelDirection direction) : base(MouseAction.WheelClick)
        {
            Direction = direction;
        }

        public MouseWheelGesture(WheelDirection direction, ModifierKeys modifiers) : base(MouseAction.WheelClick, modifiers)
        {
            Direction = direction;
        }

        public WheelDirection Direction { get; }

        public override bool Matches(object targetElement, InputEventArgs args)
        {
            if (!base.Matches(targetElement, args))
            {
                return false;
            }

            if (args is MouseWheelEventArgs mouseWheelArgs)
            {
                var direction = GetWheelDirectionFromDelta(mouseWheelArgs.Delta);
                return direction == Direction;
            }

            // The base match succeeded but the input is not a wheel event, so there is no delta to
            // test.
            return false;
        }

        private WheelDirection GetWheelDirectionFromDelta(int delta)
        {
            // A delta of +120 gives Up and -120 gives Down; a delta of zero also counts as Down.
            return delta > 0 ? WheelDirection.Up : WheelDirection.Down;
        }
    }
}
