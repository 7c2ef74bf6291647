/*
 * Picks an icon DataTemplate from the runtime type of the item: a StreamGeometry, any ImageSource,
 * or any Grid each map to their own template property. The public override only forwards non-null
 * items to the protected virtual overload, which subclasses can replace.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Jaldanex.Guide.Ui.Selectors
{
	/// <summary>
	/// This class will change between different data templates according to the type of the content.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
	public class IconDataTemplateSelector : DataTemplateSelector
	{
		public DataTemplate StreamGeometryTemplate
		{
			get;
			set;
		}

		public DataTemplate ImageSourceTemplate
		{
			get;
			set;
		}

		public DataTemplate MultiColorIconGridTemplate
		{
			get;
			set;
		}

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			DataTemplate template = null;

			// A null item returns null, and the overload is not called.
			if (item != null)
			{
				var type = item.GetType();
				template = SelectTemplate(type, item);
			}

			return template;
		}

		protected virtual DataTemplate SelectTemplate(Type itemType, object item)
		{
			if (itemType == null)
			{
				throw new ArgumentNullException("itemType");
			}

			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			DataTemplate template = null;

			// StreamGeometry is matched by exact type, while the next two branches also accept
			// derived types. The first branch that matches wins.
			if (itemType == typeof(StreamGeometry))
			{
				if (StreamGeometryTemplate == null)
				{
					// If the type matches but its template property is unset, this throws instead
					// of returning null, and the message names the item's type.
					throw new InvalidOperationException(string.Format("No value set for property StreamGeometryTemplate ({0}).", itemType.FullName));
				}

				template = StreamGeometryTemplate;
			}
			else if (typeof(ImageSource).IsAssignableFrom(itemType))
			{
				if (ImageSourceTemplate == null)
				{
					throw new InvalidOperationException(string.Format("No value set for property ImageSourceTemplate ({0}).", itemType.FullName));
				}

				template = ImageSourceTemplate;
			}
			else if (typeof(Grid).IsAssignableFrom(itemType))
			{
				if (MultiColorIconGridTemplate == null)
				{
					throw new InvalidOperationException(string.Format("No value set for property MultiColorIconGridTemplate ({0}).", itemType.FullName));
				}

				template = MultiColorIconGridTemplate;
			}

			// Items of any other type get null.
			return template;
		}
	}
}
