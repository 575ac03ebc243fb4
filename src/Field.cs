/*
 * On Start, loads the room layout by name under this object's transform, plays the background
 * music at half volume and sets the current scene to play. Both listed game types, and any other
 * value, use the same room name.
 */
using GameNetwork; using System.Collections;
using UnityEngine;


public class Field : MonoBehaviour
{
    
	// Use this for initialization
	void Start ()
    {
        this.LoadRoom();
	}

    private void LoadRoom()
    {
        Game_Type battleType = (Game_Type)PlayerInfo.roomData.GameType;

        string roomName = "redThreeRoom";

        switch (battleType)
        {
            case Game_Type.Game_Type_RedThree:
                roomName = "redThreeRoom";
                break;
           
            case Game_Type.Game_Type_Max:
                roomName = "redThreeRoom";
                break;
        }
        UGUIUtils.LoadRoom(roomName, this.transform);
        AudioController.PlayBGMSound("pygameBG", 0.5f);
        PlayerInfo.CurScene = Scene.SCENE_PLAY;
    }

}
