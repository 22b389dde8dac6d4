// Callbacks that pages share; EndlessPage names it and reaches nothing in it yet.
namespace BaseCallBack
{
}
