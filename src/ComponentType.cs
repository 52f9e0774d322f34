/*
 * Blend component kinds are numbered from 1, and finished products are numbered from 1000 upward.
 */
using UnityEngine;

public enum ComponentType
{
	Undefined = 0,
	Toluene = 1,
	LightStraightRun = 2,
	LightFCC = 3,
	Isomerate = 4,
	Ethanol = 5,
	NButane = 6,
	ETBE = 7,
	MTBE = 8,
	Alkylate = 9,
	FCC = 10,

	//Products
	UsRegularConventional = 1000,
	UsRfgRegular = 1001,
	UsRfgPremium = 1002
}
