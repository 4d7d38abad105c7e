/*
 * Holds three inspector lists of character entries: all, male and female. SetOptionSettings picks
 * one list by DataType and writes the same on/off value into the shared options' ChrOutput array
 * at each entry's cid. IsExist reports whether any of the three lists holds an entry with a given
 * id.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;
using Qualalin.Game;
using Qualalin.Lib;

namespace Qualalin.Option
{
    public class OptionGameDataElseID : AppGameDataBase
    {
        public enum DataType
        {
            All,
            Male,
            Female,
        }
        [System.Serializable]
        public class Data
        {
            public PrjAssign.idCHR cid;

            public int id;
            /// <summary>
            /// A new entry starts at NON with id set to that enum's integer value. id is a separate
            /// field, so it can differ from cid once edited. IsExist matches on id, while
            /// SetOptionSettings indexes by cid.
            /// </summary>
            public Data()
            {
                cid = PrjAssign.idCHR.NON;
                id = (int)cid;
            }
        }

        [SerializeField]
        private List<Data> datas;

        [SerializeField]
        private List<Data> males;

        [SerializeField]
        private List<Data> females;

        /// <summary>表示ONOFFの設定を行う</summary>
        public void SetOptionSettings(bool bStat, DataType eDataType = DataType.All)
        {
            int _w_max;
            // Male and Female use their own lists; All and any other value fall to datas. The
            // chosen list must not be null here, because Count is read without a check.
            switch (eDataType)
            {
                case DataType.Male:
                    _w_max = this.males.Count;
                    for (int i = 0; i < _w_max; i++)
                    {
                        // ChrOutput is indexed by the enum's integer value, so every cid in the
                        // list must fall inside that array.
                        QualalinGame.Instance.penv.options.ChrOutput[(int)this.males[i].cid] = bStat;
                    }
                    break;
                case DataType.Female:
                    _w_max = this.females.Count;
                    for (int i = 0; i < _w_max; i++)
                    {
                        QualalinGame.Instance.penv.options.ChrOutput[(int)this.females[i].cid] = bStat;
                    }
                    break;
                case DataType.All:
                default:
                    _w_max = this.datas.Count;
                    for (int i = 0; i < _w_max; i++)
                    {
                        QualalinGame.Instance.penv.options.ChrOutput[(int)this.datas[i].cid] = bStat;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns true when at least one list holds a matching id; a null or empty list is
        /// skipped. For example, id 3 present only in females fails the first two checks and is set
        /// true by the third.
        /// </summary>
        public bool IsExist(int iID)
        {
            var _result = false;
            if (this.datas != null && this.datas.Count > 0
                && this.datas.Find(x => x.id == iID) != null
            )
                _result = true;

            if (this.males != null && this.males.Count > 0
                && this.males.Find(x => x.id == iID) != null
            )
                _result = true;

            if (this.females != null && this.females.Count > 0
                && this.females.Find(x => x.id == iID) != null
            )
                _result = true;

            return _result;
        }

    }
}
