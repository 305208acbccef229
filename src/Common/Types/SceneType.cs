/// <summary>
/// Thirteen scene identifiers, from PostofficeScene (0) to LeavePostofficeScene (12); inserting an
/// entry shifts every later value.
/// </summary>
public enum SceneType
{
    PostofficeScene,
    MapScene,   
    PostcardScene,
    DrawPostcardScene,
    SceneStamp,
    ParcelSceneGift,
    ParcelSceneBox,
    ParcelSceneStickStamp,
    ParcelSceneFillBox,
    ParcelSceneFillBoxTest,
    ParcelSceneCloseBox,
    ParcelSceneCheckBox,
    LeavePostofficeScene
}
