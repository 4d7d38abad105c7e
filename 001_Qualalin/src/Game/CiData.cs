/*
 * Serializable description of one startup logo step: what to show, a sprite or movie name per
 * language, and the background colours around a movie.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Qualalin.Game
{
    [System.Serializable]
    public class CiData
    {
        public enum Type
        {
            None = 0,
            Image,
            Movie,
            WarningImage,
        };

        public enum BgType
        {
            Black = 0,
            White,
        };

        public Type type;
        /// <summary>
        /// Indexed by the integer value of the current language mode, so each list needs an entry
        /// for every language in use.
        /// </summary>
        public List<Sprite> sprites;
        public List<string> movies;
        public BgType movieIn;
        public BgType movieOt;

        public CiData()
        {
        }
    };
}
