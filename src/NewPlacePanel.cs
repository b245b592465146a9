/*
 * Offers a newly found place. Use moves the player there with ChangePlace, closes the panel, runs
 * the callback and logs the arrival with the game time. Quit closes and runs the callback, and
 * Retain only closes.
 */
using Excel2Json;
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class NewPlacePanel : MonoBehaviour
{
    public PlaceUIObj newPlaceObj;
    public List<GameObject> btns;
    public float moveTime;
    public AnimationCurve curve;

    private PlaceEntity newPlace;
    System.Action callback;

    public  void OpenPanel(PlaceEntity newPlace,System.Action callback)
    {
        gameObject.SetActive(true);
        this.newPlace = newPlace;
        this.callback = callback;
        newPlaceObj.InitUIObj(newPlace);
    }

    public void Use_Click()
    {
        // The place changes before the log line is built, so the log shows the game time after the
        // move.
        PlayerDateConfig.currData.ChangePlace(this.newPlace);
        ClosePanel();
        callback();
        SingletonMonoBehaviour<StoryPanel>.Instance.AddLabel
            (GlobleHelper.ToTimeString(PlayerDateConfig.currData.gametime,true, true) + "你来到了一个新的地点", 20);
    }


    public void QuitBtn_Click()
    {
        ClosePanel();
        callback();
    }

    public void RetainBtn_Click()
    {
        ClosePanel();
    }

    void ClosePanel()
    {
        gameObject.SetActive(false);
    }
}
