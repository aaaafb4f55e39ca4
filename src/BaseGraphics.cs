// Stand-in for the program's 3D renderer, which is not rebuilt here: TakeScreen writes a blank
// image of the asked size where the renderer would write its snapshot of the installation.
using System.Drawing;
using System.Drawing.Imaging;
using ZALDETIX.Project;

namespace ZALDETIX.Graphics3D
{
    public class BaseGraphics
    {
        /// <summary>
        /// Writes a blank width x height PNG named name + ".png" into dir.
        /// </summary>
        public void TakeScreen(int width, int height, int glWidth, int glHeight, bool transparent, string dir, string name, Base project)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                }
                bitmap.Save(dir + name + ".png", ImageFormat.Png);
            }
        }
    }
}
