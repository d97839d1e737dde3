/*
 * Declares the project's root namespace and an empty public class that has no members.
 */
namespace ControlCenter.Domain;

public class Class1
{
}
