#ifndef _EXTERN_H
#define _EXTERN_H

//FPPA间共用的变量
extern	uint16_t	SB_RPM_Set;		//目标转速或占空比
extern	uint16_t	SB_rpm;			//当前输出
extern	uint16_t	CN_SPD;			//换相周期计数
extern	bit			StartBLDCBit;	//马达运转
extern	bit			SPD_Get_Bit;	//取得一次转速
extern	bit			FanProtectBit;	//进入保护

//运算
extern	uint24_t	Data;
extern	uint16_t	Data_w0;
extern	uint16_t	Div_P;
void	MUL_16_8 (void);
void	DIV_24_BY_8 (void);

#endif
