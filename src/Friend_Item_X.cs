/*
 * Shows a ranking entry's Facebook profile picture. SetDatas builds the Graph API picture URL from
 * the Facebook id and starts the SetImg coroutine, which waits for the download to finish before
 * building a tk2d sprite from the texture.
 */
using UnityEngine;
using System.Collections;

public class Friend_Item_X : MonoBehaviour
{
    public void SetDatas(string fbID, string name, string rank, string score)
    {
        StartCoroutine("SetImg", "https://graph.facebook.com/" + fbID + "/picture");
    }

    public void SetName(string name)
    {

    }

    private IEnumerator SetImg(string imgPath)
    {
        WWW www = new WWW(imgPath);
        yield return www;

        tk2dSpriteCollectionSize spriteCollectionSize = tk2dSpriteCollectionSize.Explicit(1f, 960);
        Rect region = new Rect(79, 243, 215, 200);
        Vector2 anchor = new Vector2(region.width / 2, region.height / 2);
        GameObject go = tk2dSprite.CreateFromTexture(www.texture, spriteCollectionSize, region, anchor);
    }
}
