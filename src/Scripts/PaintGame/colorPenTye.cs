//涂色笔类型
public enum colorPenTye {
	Pen,			//水彩笔，纯色填充
	Crayon,			//蜡笔，带纹理填充
	Default = Pen,
	solid = Pen
}
