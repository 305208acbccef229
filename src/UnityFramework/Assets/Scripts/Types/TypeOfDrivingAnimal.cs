/// <summary>
/// Driving animal kinds: Giraffe is 0 and Mole is 1.
/// </summary>
public enum TypeOfDrivingAnimal {
    Giraffe,
    Mole
}
