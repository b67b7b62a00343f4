/// <summary>
/// A researched technology as an object. Techs are handled by their TechID everywhere in the
/// game; this type only names what TechBuilder.BuildNew would return, which is null for now.
/// </summary>
public class Tech
{
}
