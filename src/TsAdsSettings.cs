// Inspector settings of TsAdsManager, compared there by name.

public enum AMPosition
{
    Top,
    Bottom
}

public enum AccountName
{
    JalvaNex,
    DorralorStudio,
    BrameFen,
    TalriZa,
    BrataLio,
    SelvaLin,
    RenbeBex
}

public enum GameType
{
    Game2D,
    Game3D
}
