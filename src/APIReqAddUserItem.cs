/*
 * Request body carrying a list of item entries to add to the user's items.
 */
using UnityEngine;
using System.Collections.Generic;

public class APIReqAddUserItem : APIRequest
{
    
    public List<ItemParam> item_list;

    public APIReqAddUserItem( List<ItemParam> item_list = null)
    {
        this.item_list = item_list;
    }

}
