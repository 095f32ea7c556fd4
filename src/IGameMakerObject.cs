/*
 * Gives a marker the world position, icon and show id it needs.
 */
using UnityEngine;

/// <summary>
/// 画面外にいる時にマーカーで位置を示すオブジェクト
/// </summary>
public interface IGameMakerObject
{
	Vector3 WorldPosition { get; }
	Texture2D MarkerIcon { get; }
	int MarkerShowId { get; }
}
