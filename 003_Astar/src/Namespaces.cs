// PaginationSubContent.cs 引用的命名空间（这里没有其中的类型）
namespace CCGame
{
}
