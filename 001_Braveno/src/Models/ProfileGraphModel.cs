/*
 * Plain data for one graph entry, with no change notification. The percentage is kept both as an
 * int and as text.
 */
using Xamarin.Forms;

namespace Braveno.Models
{
    public class ProfileGraphModel
    {
        public string ShowType { get; set; }
        public string ShowPercentage { get; set; }
        public int Percentage { get; set; }
        public double FrameWidth { get; set; }
        /// <summary>
        /// The four corner doubles and FrameCornerRadius are set separately; nothing here builds
        /// one from the other.
        /// </summary>
        public double TopRight { get; set; }
        public double BottomRIght { get; set; }
        public double TopLeft { get; set; }
        public double BottomLeft { get; set; }
        public CornerRadius FrameCornerRadius { get; set; }
        public Color FrameGradientFirstColor { get; set; }
        public Color FrameGradientSecondColor { get; set; }
    }
}
