// Stand-in for the GifImageReference library, which no package registry serves: an Image that
// plays the frames of its GIF source while AutoStart is true and stops on the first frame when it
// turns false. Written from the way Reg-Tuner uses it.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace GifImageReference
{
    public class GifImage : Image
    {
        public static readonly DependencyProperty AutoStartProperty =
            DependencyProperty.Register("AutoStart", typeof(bool), typeof(GifImage), new PropertyMetadata(false, OnAutoStartChanged));

        public bool AutoStart
        {
            get { return (bool)GetValue(AutoStartProperty); }
            set { SetValue(AutoStartProperty, value); }
        }

        private static void OnAutoStartChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GifImage image = (GifImage)d;
            // A GIF source set from XAML is a BitmapFrame whose decoder holds every frame.
            BitmapFrame source = image.Source as BitmapFrame;
            if ((bool)e.NewValue && source != null && source.Decoder != null && source.Decoder.Frames.Count > 1)
            {
                ObjectAnimationUsingKeyFrames animation = new ObjectAnimationUsingKeyFrames { RepeatBehavior = RepeatBehavior.Forever };
                TimeSpan time = TimeSpan.Zero;
                foreach (BitmapFrame frame in source.Decoder.Frames)
                {
                    animation.KeyFrames.Add(new DiscreteObjectKeyFrame(frame, KeyTime.FromTimeSpan(time)));
                    time += FrameDelay(frame);
                }
                animation.Duration = time;
                image.BeginAnimation(SourceProperty, animation);
            }
            else
                image.BeginAnimation(SourceProperty, null);
        }

        /// <summary>
        /// The GIF's own delay for a frame, in hundredths of a second; 100 ms when it has none.
        /// </summary>
        private static TimeSpan FrameDelay(BitmapFrame frame)
        {
            BitmapMetadata metadata = frame.Metadata as BitmapMetadata;
            object delay = metadata != null && metadata.ContainsQuery("/grctlext/Delay") ? metadata.GetQuery("/grctlext/Delay") : null;
            return TimeSpan.FromMilliseconds(delay is ushort && (ushort)delay > 0 ? (ushort)delay * 10 : 100);
        }
    }
}
