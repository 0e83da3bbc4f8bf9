public enum PkmRare
{
   Rare = 1,         //普通的
   HighRare,      //高级的
   SuperRare,     //超级的
   UltraRare      //极品的
}
