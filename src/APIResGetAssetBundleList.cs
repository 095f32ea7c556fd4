/*
 * Response listing asset bundles, each with a type, url, version, size and value; url and value
 * default to empty strings.
 */
using UnityEngine;

public class APIResGetAssetBundleList : APIResponse
{
    public Param[] param;

    public class Param
    {
		public int		type;
        public string url = string.Empty;
        public int		version;
		public int		size;
		public string	value = string.Empty;
    }
}
