/*
 * Holds a single Text string and nothing more.
 */
using UnityEngine;

public class Tweet
{
	public string Text;
}
