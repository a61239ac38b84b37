/*
 * Holds one shared constant: the base address of the documentation wiki.
 */
using UnityEngine;


using Utils = Sellaren.Utils;

namespace Sellaren
{
	public class Constants : MonoBehaviour
	{
		public const string WIKI_HOST_URL = "http://docs.example/mediawiki/SelveNex/WikiDocs";
	}
}
