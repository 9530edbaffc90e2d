using UnityEngine;
using System.Collections;

/**
 * @brief Result scene에 친구 초상화를 표기
 * @date 2015-08-19
 */
public class Friend_X : MonoBehaviour
{
    /**
     * @brief initialize Start 
     */
    void Start()
    {

    }

    /**
     * @brief Update this instance.
     */
    void Update()
    {

    }

    /**
     * @brief Set Friend`s profile
     * @param imgPath profile path
     * @param name name
     */
    public void SetDatas(string imgPath, string name)
    {
        // The coroutine is started by name, so the method name SetImg must stay unchanged.
        StartCoroutine("SetImg", imgPath);
    }

    /**
	 * @brief  Set image with WWW`s Coroutine
	 * @param imgPath imgPath
	 */
    private IEnumerator SetImg(string imgPath)
    {
        // Waits for the download to finish; the result is not used.
        WWW www = new WWW(imgPath);
        yield return www;
    }
}
