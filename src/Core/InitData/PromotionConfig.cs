using System;
using Assets.Scripts.Items;

namespace Core.InitData
{
    /// <summary>
    /// A promotion of one catalog item until End (UTC); Item is filled in from the catalog.
    /// </summary>
    public class PromotionConfig
    {
        public string ItemId;
        public DateTime End;
        public BaseItem Item;
    }
}
