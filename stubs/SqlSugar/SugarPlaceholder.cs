// Stand-in for the unserved SqlSugar package (see README): placeholder until the members land.
namespace SqlSugar { }
