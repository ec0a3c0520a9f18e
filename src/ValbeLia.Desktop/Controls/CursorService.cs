/*
 * Attached property that sets a UIElement's pointer cursor to a system shape by writing its
 * non-public ProtectedCursor through reflection, creating a new cursor on each shape change.
 */
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Reflection;

namespace ValbeLia.Desktop.Controls;

/// <summary>
/// Ekli özellik: öğenin korumalı <c>ProtectedCursor</c> özelliğini yansıma yoluyla
/// seçilen sistem imlecine ayarlar.
/// </summary>
public static class CursorService
{
    /// <summary>
    /// Looked up once; when it is null, shape changes are ignored.
    /// </summary>
    private static readonly PropertyInfo? ProtectedCursorProperty =
        typeof(UIElement).GetProperty("ProtectedCursor", BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>
    /// The default is Arrow, and the callback fires only on a real change, so first setting Arrow
    /// leaves the cursor untouched.
    /// </summary>
    public static readonly DependencyProperty ShapeProperty =
        DependencyProperty.RegisterAttached("Shape", typeof(InputSystemCursorShape), typeof(CursorService),
            new PropertyMetadata(InputSystemCursorShape.Arrow, OnShapeChanged));

    public static InputSystemCursorShape GetShape(DependencyObject o) => (InputSystemCursorShape)o.GetValue(ShapeProperty);

    public static void SetShape(DependencyObject o, InputSystemCursorShape value) => o.SetValue(ShapeProperty, value);

    private static void OnShapeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is UIElement element && ProtectedCursorProperty is not null)
            ProtectedCursorProperty.SetValue(element, InputSystemCursor.Create((InputSystemCursorShape)e.NewValue));
    }
}
