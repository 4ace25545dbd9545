/*
 * Builds its content once in the constructor: a Grid holding an Image and then a Path. Both are
 * bound to this control's own bindable properties, so values set on the control, in code or XAML,
 * flow into the children. A tap recognizer bound to Command is added to the control itself. Image
 * and geometry can both be set at the same time and are then drawn together.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls.Shapes;

namespace bLockShared.Controls
{
    /// <summary>
    /// An icon, from an image file (IconResource) or a geometry (SelectedIconGeomerty) filled with Fill; a tap
    /// runs Command.
    /// </summary>
    public class IconControl : ContentView
    {
        /// <summary>
        /// None of these properties is given a default value, so each is null until it is set. With
        /// a null Command, a tap does nothing.
        /// </summary>
        public static readonly BindableProperty IconResourceProperty = BindableProperty.Create(nameof(IconResource), typeof(string), typeof(IconControl));
        public static readonly BindableProperty FillProperty = BindableProperty.Create(nameof(Fill), typeof(Color), typeof(IconControl));
        public static readonly BindableProperty SelectedIconGeomertyProperty = BindableProperty.Create(nameof(SelectedIconGeomerty), typeof(Geometry), typeof(IconControl));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(IconControl));

        public IconControl()
        {
            var image = new Image();
            // source: this binds to this control's property rather than to the child's
            // BindingContext. Without it, the Image would inherit the page's binding context and
            // look up IconResource there.
            image.SetBinding(Image.SourceProperty, static (IconControl c) => c.IconResource, source: this);
            // Stretch.Uniform scales the geometry to fit the available space while keeping its
            // aspect ratio.
            var path = new Microsoft.Maui.Controls.Shapes.Path { Aspect = Stretch.Uniform };
            path.SetBinding(Microsoft.Maui.Controls.Shapes.Path.DataProperty, static (IconControl c) => c.SelectedIconGeomerty, source: this);
            path.SetBinding(Shape.FillProperty, static (IconControl c) => c.Fill, source: this);
            // Both children fill the single grid cell. The Path is added last, so it is drawn over
            // the Image.
            Content = new Grid { Children = { image, path } };

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, static (IconControl c) => c.Command, source: this);
            GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// Typed wrappers over the bindable properties; going through SetValue is what lets the
        /// bindings in the constructor see changes.
        /// </summary>
        public string? IconResource
        {
            get => (string?)GetValue(IconResourceProperty);
            set => SetValue(IconResourceProperty, value);
        }

        public Color? Fill
        {
            get => (Color?)GetValue(FillProperty);
            set => SetValue(FillProperty, value);
        }

        public Geometry? SelectedIconGeomerty
        {
            get => (Geometry?)GetValue(SelectedIconGeomertyProperty);
            set => SetValue(SelectedIconGeomertyProperty, value);
        }

        public ICommand? Command
        {
            get => (ICommand?)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }
}
