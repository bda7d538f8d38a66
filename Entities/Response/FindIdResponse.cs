/*
 * Result container whose constructor starts all four lists empty, so callers can add items without
 * null checks. The setters still allow a list to be replaced with null.
 */
using Entities.Common;
using System.Collections.Generic;

namespace Entities.Response
{
    public class FindIdResponse
    {
        public FindIdResponse()
        {

            IdCollection = new List<object>();
            ValueCollection = new List<AssetAudited>();
            NotAvaliableCollection = new List<object>();
            NotFoundCollection = new List<object>();
        }

        /// <summary>
        /// Typed as object, so entries of any kind can be mixed.
        /// </summary>
        public List<object> IdCollection
        {
            get;
            set;
        }

        public List<AssetAudited> ValueCollection
        {
            get;
            set;
        }

        public List<object> NotFoundCollection
        {
            get;
            set;
        }
        public List<object> NotAvaliableCollection
        {
            get;
            set;
        }

    }

    /// <summary>
    /// Lightweight row of nId, SerialNumber and Tag, used as the element type of ValueCollection.
    /// </summary>
    public class AssetAudited
    {
        public int nId
        {
            get;
            set;
        }

        public string SerialNumber
        {
            get;
            set;
        }

        public string Tag
        {
            get;
            set;
        }
        public AssetAudited() {

        }
    }
}
