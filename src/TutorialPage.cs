/*
 * Serializable pair of a tutorial page's sprite and its text object.
 */
using System;
using UnityEngine;

[Serializable]
public class TutorialPage
{
	public Sprite tutorialSprite;
	public GameObject textsObject;
}
