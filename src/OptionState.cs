/*
 * Wraps one boolean option in an object, so every holder of the same instance sees changes to
 * MyState.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace OD_Online
{
    public class OptionState
    {
        public Boolean MyState { get; set; }

        public OptionState(Boolean flag)
        {
            MyState = flag;
        }
    }
}
