/*
 * Fields parsed by JsonUtility in checkServerState; ok and val both default to 0.
 */
using System;

[Serializable]
public class ServerState
{
	//返回值
	public int ok = 0;
	//返回值
	public int val = 0;
}
