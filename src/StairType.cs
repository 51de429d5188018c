/// <summary>
/// Four stair kinds, three numbered variants and colorChanger; stair1 is the default value.
/// </summary>
enum StairType {stair1,stair2,stair3,colorChanger}
