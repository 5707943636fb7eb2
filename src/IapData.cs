/*
 * Serializable pair of a product index and its validation JSON.
 */
using System;
using ICSharpCode.SharpZipLib.GZip;

[Serializable]
public class IapData
{
	public int productIndex;
	public string validationJson;
}
