/*
 * Unity component base that gives subclasses an inspector-set data source path and data file name.
 */
using NaughtyAttributes;
using UnityEngine;

namespace Qualalin.Game
{
    public abstract class AppGameDataBase : MonoBehaviour
    {
        [SerializeField, InfoBox("Relative to project path")]
        protected string dataSource;
        [SerializeField, InfoBox("File name only")]
        protected string dataFile;
    }
}
