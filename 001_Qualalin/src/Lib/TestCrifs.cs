/*
 * Drives Crifs from a UI button: OnClick runs a coroutine that loads a fixed scenario file and
 * shows its decrypted text. CoLoadTexture waits for a texture load and only acts when
 * LoadCompleted confirms it. It then builds a Texture2D from texInfo's size and format, fills it
 * from the unmanaged buffer and shows it in the RawImage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Lib {
    public class TestCrifs : MonoBehaviour {
        public RawImage rawimg;
        public Text scrptText;
        public void OnClick() {
            StartCoroutine(CoLoadScripts("WS_CHAP01_MAIN01"));
        }
        IEnumerator CoLoadTexture(string szFileName) {
            yield return SingletonMonoBehaviour<QualalinLib>.Instance.crifs.CoLoadAsync(Crifs.BindType.Texture, szFileName);

            if (SingletonMonoBehaviour<QualalinLib>.Instance.crifs.LoadCompleted(Crifs.BindType.Texture, szFileName)) {
                Texture2D tex2D = new Texture2D(SingletonMonoBehaviour<QualalinLib>.Instance.crifs.texInfo.width,     // 幅
                                                SingletonMonoBehaviour<QualalinLib>.Instance.crifs.texInfo.height,    // 高さ
                                                SingletonMonoBehaviour<QualalinLib>.Instance.crifs.texInfo.format,    // フォーマット
                                                false);
                // fsize1 from the trailer is the byte count read from the buffer, so it must not
                // exceed the size of the copied file.
                tex2D.LoadRawTextureData(SingletonMonoBehaviour<QualalinLib>.Instance.crifs.GetIntPtr(Crifs.BindType.Texture), SingletonMonoBehaviour<QualalinLib>.Instance.crifs.texInfo.fsize1);
                // Apply uploads the raw data to the GPU before the texture is displayed.
                tex2D.Apply();
                rawimg.texture = tex2D;
                Resources.UnloadUnusedAssets();
            }
        }
        IEnumerator CoLoadScripts(string szFileName) {
            yield return SingletonMonoBehaviour<QualalinLib>.Instance.crifs.CoLoadAsync(Crifs.BindType.Scripts, szFileName);
            // There is no completion check here: a failed load leaves scriptJson empty, which
            // clears the text.
            scrptText.text = SingletonMonoBehaviour<QualalinLib>.Instance.crifs.scriptJson;

        }
    }


}
