/*
 * Fills the room-detail panel from the values VisitedRoom gathers, then shows it through the
 * MenuGroup on the same object. Visited rooms get the visited background and their image; others
 * get the other background and a reduced view depending on type.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class VisitedRoomDetail : MonoBehaviour
{
    public Image roomImageBgr;
    public Image roomImage;
    public Text titleText;
    public Text descText;
    public Sprite visitedBgr;
    public Sprite nonVisitedBgr;

    

    public void ShowRoomDetail(RoomType _roomType, Sprite _image, int _state, string _title, string _desc, bool hidenSpecEnc)
    {
        roomImage.sprite = _image;
        titleText.text = _title;
        descText.text = _desc;
        // Reset to white on every call so an earlier enemy's black tint does not carry over.
        roomImage.color = Color.white;

        if (_state == (int)RoomVisitState.processed || _state == (int)RoomVisitState.treasureLooted)
        {
            roomImage.enabled = true;
            roomImageBgr.sprite = visitedBgr;
        }
        else
        {
            roomImageBgr.sprite = nonVisitedBgr;
            // Unvisited enemies still show their image, tinted black.
            if (_roomType == RoomType.enemy)
            {
                roomImage.color = Color.black;
                roomImage.enabled = true;
            }
            else
            {
                if (_roomType == RoomType.special && hidenSpecEnc)
                {
                    // Hidden special rooms show the image VisitedRoom picked while hidden or
                    // unlocked; every other unvisited room shows none.
                    if (_state == (int)RoomVisitState.hidden || _state == (int)RoomVisitState.unlocked)
                    {
                        roomImage.enabled = true;
                    }
                    else
                    {
                        roomImage.enabled = false;
                    }
                }
                else
                {
                    roomImage.enabled = false;
                }
            }
        }

        this.GetComponent<MenuGroup>().Show(0f);
    }
}
