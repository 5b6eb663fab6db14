/*
 * Holds an ambient colour and a diffuse colour as a pair. Both are set together by the constructor
 * and can be replaced independently afterwards.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;

namespace OD_Online.User
{
    public class AmbientDiffuseColor
    {
        public Color Ambient { get; set; }
        public Color Diffuse { get; set; }
        public AmbientDiffuseColor(Color ambient, Color diffuse)
        {
            Ambient = ambient;
            Diffuse = diffuse;
        }
    }
}
