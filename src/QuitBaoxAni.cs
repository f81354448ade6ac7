using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuitBaoxAni : MonoBehaviour
{
    public Image image;
    public Sprite[] sprites;
    int frameIndex;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Ani_24());
    }

    // Update is called once per frame
    void Update()
    {
    }

    public IEnumerator Ani_24() {
        
        while (true) {

            image.sprite = sprites[frameIndex];
            image.SetNativeSize();

            frameIndex++;
            // About 21 frames per second. The loop never ends on its own; Unity stops it when the
            // GameObject is deactivated or destroyed.
            yield return new WaitForSeconds(0.047f);
            // The wrap happens after the wait, so the index is reset before the next read.
            if (frameIndex>= sprites.Length) {
                frameIndex = 0;
            }
        }
    }
}
