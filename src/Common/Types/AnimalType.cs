/// <summary>
/// The animals the postman delivers to: the addressees of the mail (stamp board, bag, map).
/// </summary>
public enum AnimalType
{
    Bear,
    Cat,
    Cow,
    Dog,
    Elephant,
    Hippo,
    Monkey,
    Pig,
    Racoon,
    Sheep
}
