/*
 * Header that keeps its column at least as wide as the header's own content by measuring the
 * PART_Content template element on each measure pass.
 */
namespace Jaldanex.Guide.Ui.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    [TemplatePart(Name = "PART_Content", Type = typeof(FrameworkElement))]
    public class GuideDataGridColumnHeader : DataGridColumnHeader
    {
        private FrameworkElement _content;

        static GuideDataGridColumnHeader()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(GuideDataGridColumnHeader),
                new FrameworkPropertyMetadata(typeof(GuideDataGridColumnHeader)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _content = GetTemplateChild("PART_Content") as FrameworkElement;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            if (_content != null && Column != null)
            {
                // Infinite width gives the content's natural width, while the height keeps the
                // given limit.
                _content.Measure(new Size(double.PositiveInfinity, constraint.Height));
                // Raising MinWidth here widens a narrower column; without the template part or a
                // column, this step is skipped.
                Column.MinWidth = _content.DesiredSize.Width;
            }

            return base.MeasureOverride(constraint);
        }
    }
}
