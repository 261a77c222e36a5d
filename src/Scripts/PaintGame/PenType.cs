//画笔类型
public enum PenType {
	Single,			//单根蜡笔
	Single1 = Single,
	Single2,		//多根蜡笔
	Double,			//双色蜡笔
	Light,			//荧光笔
	Color,			//彩虹笔
	Color2,
	Easer,			//橡皮擦
	Pic,			//图章
	Lerp,
	Tran
}
