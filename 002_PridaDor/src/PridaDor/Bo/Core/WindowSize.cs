/*
 * A serializable pair of integer width and height.
 */
using System;

namespace PridaDor.Bo.Core
{
    [Serializable]
    public class WindowSize
    {
        public int Width { get; set; }

        public int Height { get; set; }
    }
}
