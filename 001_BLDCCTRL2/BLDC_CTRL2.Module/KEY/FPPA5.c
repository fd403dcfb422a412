#include	"Profile.h"
#include	"FPPA5.h"

//FPPA5：按键扫描与软件FG计算
byte		KeyMode;
bit			GetKeyBit;		//按键已按下
bit			KeyLessBit;		//按键已放开
uint16_t	KeyCnt;
uint16_t	FG_CN_SPD;
bit			GetSWFGCycleBit;

void	FPPA5 (void)
{
	$ BUTTON_PIN in;
	while (1)
	{
		.delay	SYS_FREQ * 1000;		//1ms
		if (!BUTTON_PIN)
		{
			if (KeyCnt < 0xFFFF)	KeyCnt++;
			if (KeyCnt >= KEY_DEBOUNCE)	GetKeyBit = 1;
		}
		else
		{
			if (GetKeyBit)	KeyLessBit = 1;
			KeyCnt = 0;
		}
{FgConfig}
	}
}
