/*
 * Declares a placeholder entry with an index, text, claim URL, image URL and image hash, all
 * strings that default to empty rather than null.
 */
using UnityEngine;
using System;

namespace Teenaptti.Structs
{
	public class PlaceHolderStruct
	{
		public String m_index;
		public String m_text;
		public String m_claimUrl;
		public String m_imageUrl;
		public String m_imageHash;

		public PlaceHolderStruct()
		{
            m_index = String.Empty;
			m_text = String.Empty;
			m_claimUrl = String.Empty;
			m_imageUrl = String.Empty;
			m_imageHash = String.Empty;
		}
	}
}
