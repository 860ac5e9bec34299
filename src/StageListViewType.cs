/// <summary>
/// The lower-case name is part of the planet texture names, as in "planet_light_1".
/// </summary>
public enum StageListViewType
{
    Light,
    Dark,
}
