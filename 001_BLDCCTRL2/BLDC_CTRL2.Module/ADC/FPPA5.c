#include	"Profile.h"
#include	"FPPA5.h"

//FPPA5：输入电压侦测与软件FG计算
uint16_t	ADC_In;
bit			ADC_Get_Bit;
uint16_t	FG_CN_SPD;
bit			GetSWFGCycleBit;

void	FPPA5 (void)
{
	byte	n;
	while (1)
	{
		Data = 0;
		n = ADC_IN_SAMPLES;
		do
		{
			A = VOLTAGE_IN;
			ADC_Read();
			Data += ADC_Val >> 4;
		} while (--n);
		//平均后按解析度换算
		ADC_In = Data / ADC_IN_SAMPLES * RESOLUTION / 0x0FFF;
		ADC_Get_Bit = 1;
{FgConfig}
	}
}
