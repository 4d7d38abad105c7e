/*
 * Serializable record holding one saved item index per test category, so each row reopens on its
 * last item.
 */
using System;
using System.Collections.Generic;
using Qualalin.Game;

namespace Qualalin.Test
{
    [Serializable]
    public class TestRecordDevice : RecordDeviceBase
    {

		private int ITEM_MAX = 32;
		public List<int> itemIndexs;

		public TestRecordDevice()
		{
			itemIndexs = new List<int>(ITEM_MAX);
		}

		/// <summary>
		/// Appends 32 zeros, one slot for each category index from 0 to 31. Clear resets the
		/// existing slots to 0 without changing their count.
		/// </summary>
		public override void InitData()
        {
			for(int ei = 0; ei < ITEM_MAX; ei++)
            {
				itemIndexs.Add(0);
			}
        }

        public override void ReturnPostProcess()
        {
            // Nop.
        }

        /// <summary>
        /// 記憶量をクリアする
        /// </summary>
        public void Clear()
        {
            var max = itemIndexs.Count;
            for (var ei = 0; ei < max; ei++)
            {
                itemIndexs[ei] = 0;
            }
        }
    }
}
