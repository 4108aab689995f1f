/*
 * Serializable value pairing a tracking id with extra string pairs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public struct YandexAppMetricaPreloadInfo
{
	/// <summary>
	/// Only this constructor creates the dictionary; a default value leaves it null.
	/// </summary>
	public YandexAppMetricaPreloadInfo(string trackingId)
	{
		TrackingId = trackingId;
		AdditionalInfo = new Dictionary<string, string>();
	}

	public string TrackingId { get; private set; }
	public Dictionary<string, string> AdditionalInfo { get; private set; }
}
