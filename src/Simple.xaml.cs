/*
 * Plays a turnstile-style animation over the tiles placed on the root Canvas. On the first run,
 * each child gets a PlaneProjection pivoting on the panel's left edge. Each tile then swings to 90
 * degrees and back while fading out and in. Start times are staggered by the tile's position plus
 * a small random jitter. Each mouse click on Clicked replays the whole sequence.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ElriNo.Turnstile;

namespace ElriNo.TurnstileSimple
{
    public partial class Simple : UserControl
    {
        /// <summary>
        /// Set by PrepareChildren, so projections are built once, on the first animation.
        /// </summary>
        private bool _childrensProjectionsReady = false;
        private Random _random = new Random();
        
        public Simple()
        {
            InitializeComponent();
        }

        public void AnimateTiles() 
        {
            if (!_childrensProjectionsReady)
            {
                PrepareChildren(root);
            }

            foreach(var child in root.Children) 
            {
                // The cast relies on PrepareChildren having assigned a PlaneProjection to every
                // child.
                var projection = child.Projection as PlaneProjection;
                // Resets each tile to its start values so a repeated click starts from the same
                // state.
                projection.RotationY = 0;
                child.Opacity = 1;

                // Distance from the tile's top to the panel's bottom, so tiles lower down get a
                // smaller value.
                var height = root.RenderSize.Height - Canvas.GetTop(child);

                var quadraticFunction = new QuadraticEase() { EasingMode = EasingMode.EaseOut };
                var time = TimeSpan.FromMilliseconds(600);

                // Rotates from 0 to 90 degrees over 600 ms and, with AutoReverse, back to 0. The
                // start delay is 600 ms times the position-based factor.
                var yAnimation = new DoubleAnimation()
                    {
                        From = 0,
                        To = 90,
                        Duration = time,
                        EasingFunction = quadraticFunction,
                        BeginTime = time.Multiply(GetBeginTimeFactor(Canvas.GetLeft(child), height)),
                    };

                yAnimation.AutoReverse = true;
                yAnimation.BeginAnimation(projection, PlaneProjection.RotationYProperty);

                // Ends at the same moment as the rotation; starts 360 ms (0.6 * 600) before it
                // ends.
                var opacityAnimation = new DoubleAnimation() 
                    {
                        To = 0,
                        Duration = time.Multiply(0.6),
                        EasingFunction = quadraticFunction,
                        BeginTime = (yAnimation.BeginTime + time) - time.Multiply(0.6),
                    };

                // AutoReverse brings the opacity back to 1 as the tile rotates back.
                opacityAnimation.AutoReverse = true;
                opacityAnimation.BeginAnimation(child, UIElement.OpacityProperty);
            }
        }

        public void PrepareChildren(Panel targetPanel) 
        {
            foreach(var child in targetPanel.Children) 
            {
                // CenterOfRotationX is a fraction of the child's width, so minus left over width
                // puts the pivot at the panel's left edge. For example, left 200 and width 100
                // give -2, which is 200 px left of the tile. At rotation 0, the TranslateTransform
                // cancels LocalOffsetY.
                var projection = new PlaneProjection() 
                    {
                        CenterOfRotationX = ( -1d * Canvas.GetLeft(child) ) / child.RenderSize.Width,
                        LocalOffsetY = Canvas.GetTop(child) - targetPanel.RenderSize.Height / 2d,
                    };

                child.Projection = projection;
                child.RenderTransform = new TranslateTransform() { Y = -1d * projection.LocalOffsetY };
            }

            _childrensProjectionsReady = true;
        }

        /// <summary>
        /// Random.Next(-1, 1) returns -1 or 0, so the jitter is -0.0714 or nothing. For example, x
        /// = 200 and height 400 give 0.5913, which is about 355 ms, or about 312 ms with the
        /// jitter.
        /// </summary>
        private double GetBeginTimeFactor(double x, double y) 
        {
            return y * 0.001714 + x * -0.00047143 + _random.Next(-1, 1) * 0.0714;
        }

        public void Clicked(object sender, MouseButtonEventArgs e)
        {
            AnimateTiles();
        }
    }
}
