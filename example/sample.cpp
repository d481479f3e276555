#include "widget.h"

int Widget::Count(int limit)
{
    int count = 0;
    for (int i = 0; i < limit; ++i)
        count += Step(i);
    return count;
}
