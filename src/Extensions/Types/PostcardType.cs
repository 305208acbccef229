/// <summary>
/// Twelve postcard identifiers, postcard1 to postcard12, valued 0 to 11.
/// </summary>
public enum PostcardType {
    postcard1,
    postcard2,
    postcard3,
    postcard4,
    postcard5,
    postcard6,
    postcard7,
    postcard8,
    postcard9,
    postcard10,
    postcard11,
    postcard12
}
