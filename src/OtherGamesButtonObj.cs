/*
 * Serializable holder for one game's name, link and display sprite.
 */
using UnityEngine;
 
[System.Serializable]
public class OtherGamesButtonObj
{
 public string GameName;
 public string GameLink;
 public Sprite GameImage;
}
