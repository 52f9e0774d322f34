/*
 * Sound effect identifiers; ScoreView plays Helmet for each rating icon.
 */
using UnityEngine;

public enum Sound
{
	Liquid,
	Success,
	TimeLimit,
	ButtonClick,
	Failure,
	BlobSound,
	ScoreLoop,
	Helmet
}
