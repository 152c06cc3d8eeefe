/// <summary>
/// Grades of the home; each value is the upgrade number of its entry in
/// ResourcesLoader.upgradesOfHome (0 to UserSave.maxIndexHomeUpgrade).
/// </summary>
public enum ID_HomeGrade
{
    Grade0 = 0,
    Grade1 = 1,
    Grade2 = 2,
    Grade3 = 3,
    Grade4 = 4,
    Grade5 = 5,
    Grade6 = 6,
    Grade7 = 7,
    Grade8 = 8,
    Grade9 = 9,
    Grade10 = 10,
    Grade11 = 11,
    Grade12 = 12,
    Grade13 = 13,
    Grade14 = 14,
    Grade15 = 15,
    Grade16 = 16,
    Grade17 = 17,
    Grade18 = 18
}
