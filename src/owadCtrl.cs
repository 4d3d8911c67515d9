/// <summary>
/// The dragonfly: flies, attacks and takes damage as jaskiniowiecPterodaktyl does.
/// </summary>
public class owadCtrl : jaskiniowiecPterodaktyl
{
}
