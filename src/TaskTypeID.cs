/// <summary>
/// Ten task kinds numbered from zero; the trailing Size therefore equals ten.
/// </summary>
public enum TaskTypeID {
    Travel,
    Gather,
    Combat,
    Recruit,
    Research,
    ManufactureTool,
    SpecialAction,
    Trade,

    ManufactureWeapon,
    ManufactureArmor,

    Size,
}
