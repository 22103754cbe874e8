/*
 * Lets one animation run on its own: it wraps the animation in a new Storyboard, aims it at the
 * given object and property, and begins it at once.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace ElriNo.Turnstile
{
    public static class TimelineExtensions
    {
        public static void BeginAnimation(this Timeline animation, DependencyObject target, DependencyProperty property)
        {
            var storyboard = new Storyboard();
            storyboard.Children.Add(animation);
            Storyboard.SetTarget(animation, target);
            Storyboard.SetTargetProperty(animation, new PropertyPath(property));
            storyboard.Begin();
        }
    }
}
