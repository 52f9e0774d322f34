/*
 * Declares two audio groups: Master with value zero and Level with one.
 */
using UnityEngine;

public enum AudioGroup
{
	Master,
	Level
}
