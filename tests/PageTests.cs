/*
 * Starts the App and checks its Simple page through the root Canvas, the animation lines printed
 * to standard output and the text sent to standard error. The tests cover the page's size and
 * tiles, what one click and then a second click do, and how an exception in a click reaches the
 * page.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Shapes;
using Xunit;

namespace ElriNo.TurnstileSimple.Tests
{
    public class PageTests
    {
        static Canvas StartPage()
        {
            var app = new App();
            app.Start();
            return Assert.IsType<Canvas>(Assert.IsType<Simple>(app.RootVisual).Content);
        }

        [Fact]
        public void StartShowsTheCanvasOfSimpleXaml()
        {
            var canvas = StartPage();
            Assert.Equal((480d, 800d), canvas.RenderSize);
            Assert.All(canvas.Children, tile => Assert.IsType<Rectangle>(tile));
        }

        [Fact]
        public void ClickTurnsTheLowerTilesFirst()
        {
            var canvas = StartPage();
            var printed = new StringWriter();
            Console.SetOut(printed);
            canvas.Click();
            var projections = canvas.Children.Select(tile => tile.Projection).ToList();
            foreach (var tile in canvas.Children)
            {
                double left = Canvas.GetLeft(tile), top = Canvas.GetTop(tile);
                // For a tile at Canvas.Left 210 and Canvas.Top 100, the expected values are
                // CenterOfRotationX -1, LocalOffsetY -300 and Y 300.
                Assert.Equal(-left / 210, tile.Projection.CenterOfRotationX);
                Assert.Equal(top - 400, tile.Projection.LocalOffsetY);
                Assert.Equal(400 - top, tile.RenderTransform.Y);
            }
            // Each match is a RotationY line followed by a line that also plays back, and it keeps
            // the first line's begin time.
            var begins = Regex.Matches(printed.ToString(), @"RotationY from 0 to 90 begins (\S+).* and back\s+.* and back").Select(m => TimeSpan.Parse(m.Groups[1].Value)).ToList();
            // Four matches are needed, and the last two must start before both of the first two.
            Assert.True(begins.Count == 4 && begins.Skip(2).Max() < begins.Take(2).Min());
            canvas.Click();
            // PlaneProjection does not override Equals, so each tile must keep the same Projection
            // object.
            Assert.Equal(projections, canvas.Children.Select(tile => tile.Projection));
        }

        [Fact]
        public void AnErrorInAClickIsThrownInThePage()
        {
            var canvas = StartPage();
            canvas.Click();
            // A Rectangle added in code has no Projection and no Canvas.Left or Canvas.Top values.
            canvas.Children.Add(new Rectangle());
            var page = new StringWriter();
            Console.SetError(page);
            canvas.Click();
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application " + new NullReferenceException().Message, page.ToString());
        }
    }
}
