// A plain stand-in for the Silverlight plug-in: the members this app calls, its XAML loading, Start
// and Click. No renderer.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows
{
    public class StartupEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject;
        public bool Handled;
    }

    public class Application
    {
        internal static Application Current;
        public UIElement RootVisual;
        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application() => Current = this;
        protected void InitializeComponent() => Xaml.Load(this);
        public void Start() => Startup?.Invoke(this, new());

        internal bool Report(Exception exception)
        {
            var e = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = exception };
            UnhandledException?.Invoke(this, e);
            return e.Handled;
        }
    }

    // Its own Dispatcher: runs an action at once.
    public class Deployment
    {
        public static Deployment Current = new();
        public Deployment Dispatcher => this;
        public void BeginInvoke(Action action) => action();
    }

    public class DependencyObject
    {
        internal Dictionary<string, double> Values = new();
    }

    public record DependencyProperty(string Name);

    public record PropertyPath(object Path);

    public class UIElement : DependencyObject
    {
        public static DependencyProperty OpacityProperty = new DependencyProperty("Opacity");
        /// <summary>
        /// Opacity here is a plain field that no animation updates, unlike Silverlight, where it is
        /// the value of OpacityProperty.
        /// </summary>
        public double Opacity = 1;
        public PlaneProjection Projection;
        public TranslateTransform RenderTransform;
        /// <summary>
        /// RenderSize in this stub is the Width and Height numbers set from XAML, with 0 when one
        /// is missing, unlike Silverlight, where it is the size found by layout.
        /// </summary>
        public (double Width, double Height) RenderSize => (Values.GetValueOrDefault("Width"), Values.GetValueOrDefault("Height"));
        public event EventHandler<MouseButtonEventArgs> MouseLeftButtonDown;

        public void Click()
        {
            try
            {
                MouseLeftButtonDown?.Invoke(this, new());
            }
            catch (Exception exception) when (Application.Current.Report(exception))
            {
            }
        }
    }

    // Builds a component from its embedded .xaml.
    internal static class Xaml
    {
        internal static void Load(object component)
        {
            var type = component.GetType();
            Build(component, component, XElement.Load(type.Assembly.GetManifestResourceStream(type.Name + ".xaml")));
        }

        static void Build(object component, object target, XElement element)
        {
            foreach (var attribute in element.Attributes())
            {
                var name = attribute.Name.LocalName;
                if (name == "Name")
                    component.GetType().GetField(attribute.Value, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, target);
                else if (target.GetType().GetEvent(name) is EventInfo handler)
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, component, attribute.Value));
                else if (double.TryParse(attribute.Value, CultureInfo.InvariantCulture, out var number))
                    ((DependencyObject)target).Values[name] = number;
            }
            foreach (var child in element.Elements().Where(e => !e.Name.LocalName.Contains('.')))
            {
                var made = (UIElement)Activator.CreateInstance(typeof(Xaml).Assembly.GetTypes().First(t => t.Name == child.Name.LocalName));
                if (target is Panel panel) panel.Children.Add(made);
                else ((UserControl)target).Content = made;
                Build(component, made, child);
            }
        }
    }
}

namespace System.Windows.Controls
{
    public class UserControl : UIElement
    {
        public UIElement Content;
        protected void InitializeComponent() => Xaml.Load(this);
    }

    public class Panel : UIElement
    {
        public List<UIElement> Children = new();
    }

    public class Canvas : Panel
    {
        public static double GetLeft(UIElement element) => element.Values.GetValueOrDefault("Canvas.Left");
        public static double GetTop(UIElement element) => element.Values.GetValueOrDefault("Canvas.Top");
    }
}

namespace System.Windows.Input
{
    public class MouseButtonEventArgs : EventArgs { }
}

namespace System.Windows.Shapes
{
    public class Rectangle : UIElement { }
}

namespace System.Windows.Media
{
    public class PlaneProjection : DependencyObject
    {
        public static DependencyProperty RotationYProperty = new DependencyProperty("RotationY");
        public double RotationY, CenterOfRotationX, LocalOffsetY;
    }

    public class TranslateTransform
    {
        public double Y;
    }
}

namespace System.Windows.Media.Animation
{
    public enum EasingMode { EaseOut }

    public class QuadraticEase
    {
        public EasingMode EasingMode;
    }

    public class Timeline
    {
        public TimeSpan? BeginTime = TimeSpan.Zero;
        public TimeSpan Duration;
        public bool AutoReverse;
        internal DependencyObject Target;
        internal PropertyPath Property;
    }

    public class DoubleAnimation : Timeline
    {
        public double? From, To;
        public QuadraticEase EasingFunction;
    }

    public class Storyboard : Timeline
    {
        public List<Timeline> Children = new();
        public static void SetTarget(Timeline timeline, DependencyObject target) => timeline.Target = target;
        public static void SetTargetProperty(Timeline timeline, PropertyPath path) => timeline.Property = path;

        /// <summary>
        /// Begin in this stub only writes one line per child to standard output and never changes
        /// the target property, unlike Silverlight, which runs the animations.
        /// </summary>
        public void Begin()
        {
            foreach (DoubleAnimation a in Children)
                Console.WriteLine($"{a.Target.GetType().Name}.{((DependencyProperty)a.Property.Path).Name} from {a.From} to {a.To} begins {a.BeginTime} lasts {a.Duration}{(a.AutoReverse ? " and back" : "")}");
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window = new();
    }

    public class HtmlWindow
    {
        // To standard error, where the page's console would show it.
        public void Eval(string code) => Console.Error.WriteLine(code);
    }
}
