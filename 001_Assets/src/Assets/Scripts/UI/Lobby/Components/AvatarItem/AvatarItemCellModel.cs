/*
 * Holds the avatar type shown by one AvatarItemCell; IsFBAvatar is true only for AvatarType.Url.
 */
using PokerKO.Domain;
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Lobby.Components.AvatarItem
{
    public sealed class AvatarItemCellModel : TableCellModel
    {
        #region Properties

        public AvatarItemCellModel() { }

        public AvatarItemCellModel(AvatarType avatarSubType)
        {
            AvatarSubType = avatarSubType;
        }

        public AvatarType AvatarSubType { get; private set; }

        public bool IsFBAvatar 
        {
            get { return AvatarSubType == AvatarType.Url; }
        }
        #endregion

        #region Protected Methods

        protected override void OnModelDataWasLoaded(params object[] data)
        {
            // The loaded data carries a whole AvatarItemCellModel in data[0], and only its
            // AvatarSubType is copied.
            AvatarSubType = ((AvatarItemCellModel)data [0]).AvatarSubType;
        }

        #endregion
    }
}
